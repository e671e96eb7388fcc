/*
 * Forwards authorization, documentation-generation, markup-text and file-content requests from the
 * IStudioService interface to the StudioWebService proxy held in m_pProxy. Each argument is
 * converted with a Convert.ToWS_* helper on the way out, and each returned value with a
 * Convert.ToInterface_* helper on the way back. Every method sends the current
 * m_authenticationTicket and stores the ticket the proxy hands back into that same field, so all
 * calls made through one instance share a single ticket state. The service reply becomes a
 * ServiceResult through CreateServiceResult and is logged under the Service category. Any
 * exception raised inside the try becomes a failed result from CreateServiceResultFailed, logged
 * as Technical, so callers read errors from the returned result.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioService
    {
        #region Interface implementation

        /// <summary>
        /// Sends the authorization item type and id to the service's AuthApplyToSubstructure
        /// operation. It returns nothing beyond the ServiceResult, so its response log entry
        /// carries no parameters.
        /// </summary>
        public ServiceResult AuthApplyToSubstructure(AuthorizedItemType authItemType, string id)
        {
            LogMethodHeader("AuthApplyToSubstructure");
            // Request parameters are logged as name/value pairs with each value wrapped in
            // brackets. For example, an id of 42 is logged as [42], and a null id is logged as []
            // because string interpolation renders null as empty.
            LogMethodParams(MethodParametersType.Request, "authItemType", $"[{authItemType.ToString()}]", "id", $"[{id}]");
            // result starts null and is assigned on both the normal path and the catch path before
            // it is returned.
            ServiceResult result = null;
            try
            {
                var pAuthItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                var pId = Convert.ToWS_String(id);
                // The ticket field is read as an input argument and then overwritten through the
                // out argument when the proxy returns. The next call on this instance therefore
                // sends whatever ticket the service issued here, and every other method in this
                // class reads and writes the same field.
                var pWSRet = m_pProxy.AuthApplyToSubstructure(m_authenticationTicket, pAuthItemType, pId, out m_authenticationTicket);

                var processed = pWSRet.Success;

                // The reply is wrapped in a ServiceResult even when the service reports failure.
                // Logging it under the Service category separates failures reported by the service
                // from the Technical ones logged in the catch block.
                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception eX)
            {
                // An exception from argument conversion, the proxy call or result building ends up
                // here. It becomes a failed ServiceResult logged as Technical, so these faults
                // reach the caller through the return value.
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Fetches the list of authorization levels. The array is filled only when the service
        /// reports success.
        /// </summary>
        public ServiceResult AuthGetLevels(out AuthLevelInfo[] authLevelList)
        {
            LogMethodHeader("AuthGetLevels");
            LogMethodParams(MethodParametersType.Request);
            ServiceResult result = null;
            // The out array is set to null before the try, so it is assigned on every path. If an
            // exception is caught, callers see null rather than a partly built value.
            authLevelList = null;
            try
            {
                // The proxy writes its own StudioWebService.AuthLevelInfo array into this local,
                // which is converted to the interface type afterwards.
                StudioWebService.AuthLevelInfo[] pAuthLevelList = null;
                var pWSRet = m_pProxy.AuthGetLevels(m_authenticationTicket, out pAuthLevelList, out m_authenticationTicket);

                // Conversion is skipped when the service reports failure, so authLevelList stays
                // null even if the proxy returned an array.
                if (pWSRet.Success)
                {
                    authLevelList = Convert.ToInterface_Array_AuthLevelInfo(pAuthLevelList);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Arrays are logged by size only, never by content. A 3-element result is
                    // logged as <Array, Length=3>, and a null one as <Array, null>.
                    LogMethodParams(MethodParametersType.Response, "authLevelList", $"<Array, {(authLevelList == null ? "null" : "Length=" + authLevelList.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Returns the authorization assignments for the item identified by authItemType and id. It
        /// follows the same sequence as AuthGetLevels: convert, call, then convert back on success.
        /// </summary>
        public ServiceResult AuthGetList(AuthorizedItemType authItemType, string id, out AuthAssignmentInfo[] authList)
        {
            LogMethodHeader("AuthGetList");
            LogMethodParams(MethodParametersType.Request, "authItemType", $"[{authItemType.ToString()}]", "id", $"[{id}]");
            ServiceResult result = null;
            authList = null;
            try
            {
                // Both inputs are converted inside the try, so a failed conversion is reported as
                // a Technical failure in the result rather than thrown to the caller.
                var pAuthItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                var pId = Convert.ToWS_String(id);
                StudioWebService.AuthAssignmentInfo[] pAuthList = null;
                var pWSRet = m_pProxy.AuthGetList(m_authenticationTicket, pAuthItemType, pId, out pAuthList, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // authList is converted only on a successful reply; otherwise the caller keeps
                    // the null set before the try.
                    authList = Convert.ToInterface_Array_AuthAssignmentInfo(pAuthList);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "authList", $"<Array, {(authList == null ? "null" : "Length=" + authList.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Removes the authorization of partyId on the given item. propagateToSubItems is passed to
        /// the service unchanged, and the client does no work of its own on sub-items.
        /// </summary>
        public ServiceResult AuthRemove(AuthorizedItemType authItemType, string id, string partyId, bool propagateToSubItems)
        {
            LogMethodHeader("AuthRemove");
            // All four request values are logged. The bool goes through ToString, so
            // propagateToSubItems appears as [True] or [False].
            LogMethodParams(MethodParametersType.Request, "authItemType", $"[{authItemType.ToString()}]", "id", $"[{id}]", "partyId", $"[{partyId}]", "propagateToSubItems", $"[{propagateToSubItems.ToString()}]");
            ServiceResult result = null;
            try
            {
                var pAuthItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                var pId = Convert.ToWS_String(id);
                var pPartyId = Convert.ToWS_String(partyId);
                var pPropagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
                var pWSRet = m_pProxy.AuthRemove(m_authenticationTicket, pAuthItemType, pId, pPartyId, pPropagateToSubItems, out m_authenticationTicket);

                var processed = pWSRet.Success;

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only a bare response entry is logged, because the operation returns nothing
                    // but its status.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Generates documentation for documentationId in one blocking call and returns the whole
        /// content as a single byte array. Unlike DevelopmentDocumentationGenerateStart, it takes
        /// no format argument and returns no job id.
        /// </summary>
        public ServiceResult DevelopmentDocumentationGenerate(string documentationId, out byte[] htmlZipContent)
        {
            LogMethodHeader("DevelopmentDocumentationGenerate");
            LogMethodParams(MethodParametersType.Request, "documentationId", $"[{documentationId}]");
            ServiceResult result = null;
            htmlZipContent = null;
            try
            {
                var pDocumentationId = Convert.ToWS_String(documentationId);
                byte[] pHtmlZipContent = null;
                // The call does not return until the proxy delivers the complete content through
                // pHtmlZipContent.
                var pWSRet = m_pProxy.DevelopmentDocumentationGenerate(m_authenticationTicket, pDocumentationId, out pHtmlZipContent, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // The bytes are converted with ToInterface_Array_Byte only when the service
                    // reports success; otherwise htmlZipContent stays null.
                    htmlZipContent = Convert.ToInterface_Array_Byte(pHtmlZipContent);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only the byte count is logged. For example, a 2048-byte archive gives
                    // <Array, Length=2048>.
                    LogMethodParams(MethodParametersType.Response, "htmlZipContent", $"<Array, {(htmlZipContent == null ? "null" : "Length=" + htmlZipContent.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Queries a generation job by jobId, the kind of id that
        /// DevelopmentDocumentationGenerateStart returns. It reports whether the job has finished,
        /// whether it succeeded, an error message and the content bytes.
        /// </summary>
        public ServiceResult DevelopmentDocumentationGenerateGetResult(string jobId, out bool finished, out bool success, out string errorMessage, out byte[] zipContent)
        {
            LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
            LogMethodParams(MethodParametersType.Request, "jobId", $"[{jobId}]");
            ServiceResult result = null;
            // All four outputs are reset first, so a failed call or a caught exception reads as
            // finished=false, success=false, no message and no content. Callers must check the
            // returned ServiceResult before treating finished=false as a job still running.
            finished = false;
            success = false;
            errorMessage = null;
            zipContent = null;
            try
            {
                var pJobId = Convert.ToWS_String(jobId);
                // These locals receive the proxy's values. They are copied to the out parameters
                // only after the service reports success, so values from a failed reply never
                // reach the caller.
                bool pFinished = false;
                bool pSuccess = false;
                string pErrorMessage = null;
                byte[] pZipContent = null;
                var pWSRet = m_pProxy.DevelopmentDocumentationGenerateGetResult(m_authenticationTicket, pJobId, out pFinished, out pSuccess, out pErrorMessage, out pZipContent, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    finished = Convert.ToInterface_Boolean(pFinished);
                    // success here is the job outcome reported by the service. It is separate from
                    // the returned ServiceResult, which describes only this query call.
                    success = Convert.ToInterface_Boolean(pSuccess);
                    errorMessage = Convert.ToInterface_String(pErrorMessage);
                    zipContent = Convert.ToInterface_Array_Byte(pZipContent);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // errorMessage is logged in full and zipContent by length only. For example,
                    // finished, successful, no message and 10 bytes logs [True], [True], [] and
                    // <Array, Length=10>.
                    LogMethodParams(MethodParametersType.Response, "finished", $"[{finished.ToString()}]", "success", $"[{success.ToString()}]", "errorMessage", $"[{errorMessage}]", "zipContent", $"<Array, {(zipContent == null ? "null" : "Length=" + zipContent.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Starts a documentation build for documentationId in the chosen format and returns a job
        /// id instead of the content.
        /// </summary>
        public ServiceResult DevelopmentDocumentationGenerateStart(string documentationId, DocumentionFormat documentationFormat, out string jobId)
        {
            LogMethodHeader("DevelopmentDocumentationGenerateStart");
            LogMethodParams(MethodParametersType.Request, "documentationId", $"[{documentationId}]", "documentationFormat", $"[{documentationFormat.ToString()}]");
            ServiceResult result = null;
            jobId = null;
            try
            {
                var pDocumentationId = Convert.ToWS_String(documentationId);
                // documentationFormat is mapped with Convert.ToWS_DocumentionFormat, using the
                // same type spelling as the interface signature.
                var pDocumentationFormat = Convert.ToWS_DocumentionFormat(documentationFormat);
                string pJobId = null;
                var pWSRet = m_pProxy.DevelopmentDocumentationGenerateStart(m_authenticationTicket, pDocumentationId, pDocumentationFormat, out pJobId, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // jobId stays null unless the service reports success, so a null jobId is the
                    // value to test before polling with it.
                    jobId = Convert.ToInterface_String(pJobId);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The job id is logged in brackets; a null id shows as [].
                    LogMethodParams(MethodParametersType.Response, "jobId", $"[{jobId}]");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Uses the same single-call flow as DevelopmentDocumentationGenerate, but calls
        /// DevelopmentDocumentationGenerateXml and returns its bytes as xmlZipContent.
        /// </summary>
        public ServiceResult DevelopmentDocumentationGenerateXml(string documentationId, out byte[] xmlZipContent)
        {
            LogMethodHeader("DevelopmentDocumentationGenerateXml");
            LogMethodParams(MethodParametersType.Request, "documentationId", $"[{documentationId}]");
            ServiceResult result = null;
            xmlZipContent = null;
            try
            {
                var pDocumentationId = Convert.ToWS_String(documentationId);
                byte[] pXmlZipContent = null;
                var pWSRet = m_pProxy.DevelopmentDocumentationGenerateXml(m_authenticationTicket, pDocumentationId, out pXmlZipContent, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // xmlZipContent is converted only on a successful reply and otherwise stays
                    // null.
                    xmlZipContent = Convert.ToInterface_Array_Byte(pXmlZipContent);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // As with the other byte results, only the length is logged; an empty array
                    // logs as <Array, Length=0>, distinct from <Array, null>.
                    LogMethodParams(MethodParametersType.Response, "xmlZipContent", $"<Array, {(xmlZipContent == null ? "null" : "Length=" + xmlZipContent.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Reads the markup text stored for one documentable item, addressed by documentation id,
        /// item type and item id together.
        /// </summary>
        public ServiceResult DevelopmentMarkupTextGet(string documentationId, DocumentableItemType itemType, string itemId, out string markupText)
        {
            LogMethodHeader("DevelopmentMarkupTextGet");
            LogMethodParams(MethodParametersType.Request, "documentationId", $"[{documentationId}]", "itemType", $"[{itemType.ToString()}]", "itemId", $"[{itemId}]");
            ServiceResult result = null;
            markupText = null;
            try
            {
                var pDocumentationId = Convert.ToWS_String(documentationId);
                var pItemType = Convert.ToWS_DocumentableItemType(itemType);
                var pItemId = Convert.ToWS_String(itemId);
                string pMarkupText = null;
                var pWSRet = m_pProxy.DevelopmentMarkupTextGet(m_authenticationTicket, pDocumentationId, pItemType, pItemId, out pMarkupText, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // markupText stays null when the service reports failure.
                    markupText = Convert.ToInterface_String(pMarkupText);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Unlike arrays, the text itself is written to the response log in brackets,
                    // so the log line grows with the markup length.
                    LogMethodParams(MethodParametersType.Response, "markupText", $"[{markupText}]");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Stores markupText for an item addressed the same way as in DevelopmentMarkupTextGet, and
        /// returns only a status.
        /// </summary>
        public ServiceResult DevelopmentMarkupTextSave(string documentationId, DocumentableItemType itemType, string itemId, string markupText)
        {
            LogMethodHeader("DevelopmentMarkupTextSave");
            // The full markup text is included in the request log, so large texts produce large
            // log entries.
            LogMethodParams(MethodParametersType.Request, "documentationId", $"[{documentationId}]", "itemType", $"[{itemType.ToString()}]", "itemId", $"[{itemId}]", "markupText", $"[{markupText}]");
            ServiceResult result = null;
            try
            {
                var pDocumentationId = Convert.ToWS_String(documentationId);
                var pItemType = Convert.ToWS_DocumentableItemType(itemType);
                var pItemId = Convert.ToWS_String(itemId);
                // markupText is converted with ToWS_String just like the id strings. This method
                // does no length or content check before sending it.
                var pMarkupText = Convert.ToWS_String(markupText);
                var pWSRet = m_pProxy.DevelopmentMarkupTextSave(m_authenticationTicket, pDocumentationId, pItemType, pItemId, pMarkupText, out m_authenticationTicket);

                var processed = pWSRet.Success;

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Lists the charts of the package named packageName as ObjectInfoEx items.
        /// </summary>
        public ServiceResult DevelopmentPackageGetCharts(string packageName, out ObjectInfoEx[] chartList)
        {
            LogMethodHeader("DevelopmentPackageGetCharts");
            LogMethodParams(MethodParametersType.Request, "packageName", $"[{packageName}]");
            ServiceResult result = null;
            chartList = null;
            try
            {
                var pPackageName = Convert.ToWS_String(packageName);
                StudioWebService.ObjectInfoEx[] pChartList = null;
                var pWSRet = m_pProxy.DevelopmentPackageGetCharts(m_authenticationTicket, pPackageName, out pChartList, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // chartList is converted only on success and otherwise stays null.
                    chartList = Convert.ToInterface_Array_ObjectInfoEx(pChartList);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "chartList", $"<Array, {(chartList == null ? "null" : "Length=" + chartList.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Retrieves the documentation list from the service. Nothing but the ticket is sent, so
        /// the request log entry has no values.
        /// </summary>
        public ServiceResult DocumentationGetList(out DocumentationInfo[] documentations)
        {
            LogMethodHeader("DocumentationGetList");
            LogMethodParams(MethodParametersType.Request);
            ServiceResult result = null;
            documentations = null;
            try
            {
                StudioWebService.DocumentationInfo[] pDocumentations = null;
                var pWSRet = m_pProxy.DocumentationGetList(m_authenticationTicket, out pDocumentations, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // documentations is converted only on success and otherwise stays null.
                    documentations = Convert.ToInterface_Array_DocumentationInfo(pDocumentations);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "documentations", $"<Array, {(documentations == null ? "null" : "Length=" + documentations.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Asks the service to destroy the file content identified by uuid; only a status comes
        /// back.
        /// </summary>
        public ServiceResult FileContentDestroy(string uuid)
        {
            LogMethodHeader("FileContentDestroy");
            LogMethodParams(MethodParametersType.Request, "uuid", $"[{uuid}]");
            ServiceResult result = null;
            try
            {
                // The uuid is forwarded as given, and this method does not check its format.
                var pUuid = Convert.ToWS_String(uuid);
                var pWSRet = m_pProxy.FileContentDestroy(m_authenticationTicket, pUuid, out m_authenticationTicket);

                var processed = pWSRet.Success;

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Fetches a single FileContentInfo for uuid rather than an array.
        /// </summary>
        public ServiceResult FileContentGetInfoByUuid(string uuid, out FileContentInfo fileContent)
        {
            LogMethodHeader("FileContentGetInfoByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", $"[{uuid}]");
            ServiceResult result = null;
            fileContent = null;
            try
            {
                var pUuid = Convert.ToWS_String(uuid);
                StudioWebService.FileContentInfo pFileContent = null;
                var pWSRet = m_pProxy.FileContentGetInfoByUuid(m_authenticationTicket, pUuid, out pFileContent, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // ToInterface_FileContentInfo converts the single object; on failure
                    // fileContent keeps its null value.
                    fileContent = Convert.ToInterface_FileContentInfo(pFileContent);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // A single object is logged by type name only: <FileContentInfo> when present
                    // and <FileContentInfo, null> when the converted value is null.
                    LogMethodParams(MethodParametersType.Response, "fileContent", $"<FileContentInfo{(fileContent == null ? ", null" : "")}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Looks up file contents by hash and passes maxResults on to the service along with it.
        /// </summary>
        public ServiceResult FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] fileContents)
        {
            LogMethodHeader("FileContentGetListByHash");
            LogMethodParams(MethodParametersType.Request, "hash", $"[{hash}]", "maxResults", $"[{maxResults.ToString()}]");
            ServiceResult result = null;
            fileContents = null;
            try
            {
                var pHash = Convert.ToWS_String(hash);
                // maxResults is converted with ToWS_Int32 without any range check here, so zero or
                // negative values reach the service as given.
                var pMaxResults = Convert.ToWS_Int32(maxResults);
                StudioWebService.FileContentInfo[] pFileContents = null;
                var pWSRet = m_pProxy.FileContentGetListByHash(m_authenticationTicket, pHash, pMaxResults, out pFileContents, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // fileContents is converted only on success and otherwise stays null.
                    fileContents = Convert.ToInterface_Array_FileContentInfo(pFileContents);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "fileContents", $"<Array, {(fileContents == null ? "null" : "Length=" + fileContents.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Returns the usages recorded for the file content identified by uuid.
        /// </summary>
        public ServiceResult FileContentGetUsagesByUuid(string uuid, out FileContentUsageInfo[] usages)
        {
            LogMethodHeader("FileContentGetUsagesByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", $"[{uuid}]");
            ServiceResult result = null;
            usages = null;
            try
            {
                var pUuid = Convert.ToWS_String(uuid);
                StudioWebService.FileContentUsageInfo[] pUsages = null;
                var pWSRet = m_pProxy.FileContentGetUsagesByUuid(m_authenticationTicket, pUuid, out pUsages, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // usages is converted only on success and otherwise stays null.
                    usages = Convert.ToInterface_Array_FileContentUsageInfo(pUsages);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "usages", $"<Array, {(usages == null ? "null" : "Length=" + usages.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Reads the raw bytes of the file content with this uuid in one call.
        /// </summary>
        public ServiceResult FileContentReadContentByUuid(string uuid, out byte[] content)
        {
            LogMethodHeader("FileContentReadContentByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", $"[{uuid}]");
            ServiceResult result = null;
            content = null;
            try
            {
                var pUuid = Convert.ToWS_String(uuid);
                byte[] pContent = null;
                var pWSRet = m_pProxy.FileContentReadContentByUuid(m_authenticationTicket, pUuid, out pContent, out m_authenticationTicket);

                if (pWSRet.Success)
                {
                    // content is converted with ToInterface_Array_Byte only on success; otherwise
                    // it stays null.
                    content = Convert.ToInterface_Array_Byte(pContent);
                }

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // A zero-byte file logs as <Array, Length=0>, which separates empty content
                    // from a null result.
                    LogMethodParams(MethodParametersType.Response, "content", $"<Array, {(content == null ? "null" : "Length=" + content.Length)}>");
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends a new size and hash for the file content with this uuid. No content bytes are
        /// transferred by this method.
        /// </summary>
        public ServiceResult FileContentUpdateByUuid(string uuid, long size, string hash)
        {
            LogMethodHeader("FileContentUpdateByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", $"[{uuid}]", "size", $"[{size.ToString()}]", "hash", $"[{hash}]");
            ServiceResult result = null;
            try
            {
                var pUuid = Convert.ToWS_String(uuid);
                // size is a long and is converted with ToWS_Int64, so values above Int32.MaxValue
                // are not narrowed on this side.
                var pSize = Convert.ToWS_Int64(size);
                var pHash = Convert.ToWS_String(hash);
                var pWSRet = m_pProxy.FileContentUpdateByUuid(m_authenticationTicket, pUuid, pSize, pHash, out m_authenticationTicket);

                var processed = pWSRet.Success;

                result = CreateServiceResult(pWSRet);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The response entry has no parameters, because the operation returns only its
                    // status.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception eX)
            {
                result = CreateServiceResultFailed(eX);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        #endregion
    }
}
