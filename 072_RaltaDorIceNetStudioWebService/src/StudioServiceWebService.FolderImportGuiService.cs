/*
 * Exposes folder listing, folder update and move, XML data import and GUI model and data sync as
 * SOAP web methods on this partial class. Every method follows the same path: validate the auth
 * ticket, get a core StudioService, attach this class's authorization and infrastructure handlers,
 * convert each wire argument to its core type, call the core method of the same name, and convert
 * any outputs back. Any exception is caught, logged and returned as a failed ServiceResult, and
 * the possibly refreshed ticket goes back in authTicketUpdate. The chunked XML import takes three
 * calls linked by an upload id: Start returns it, each Continue sends one numbered part under it,
 * and Finish names it together with the part count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using RaltaDor.IceNet.Web.Service.TicketBased;
using GdInternal = RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>
        /// Returns the objects of one folder. maxCount is handed to the core service unchanged, so
        /// the core, not this method, applies the size limit. On failure objectList stays null.
        /// </summary>
        [WebMethod(Description = "Retrieves the objects contained in a folder. This method uses a size limit for the result list.")]
        public ServiceResult FolderGetSomeObjects(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("MaxCount")] int maxCount,
            [System.Xml.Serialization.XmlElement("ObjectList")] out ObjectInfoEx[] objectList,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // GetCurrentMethod resolves the running method at run time, so the logged name always
            // matches this method and the log call can be copied between methods unchanged.
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Request parameters are logged as alternating name/value pairs, and the auth ticket
            // is left out of them. For example id "F1" and maxCount 50 give
            // {"id","[F1]","maxCount","[50]"}. Concatenation turns a null id into "", so null and
            // empty both log as "[]".
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "maxCount", "[" + maxCount.ToString() + "]" });

            // Stays null until one of the two exits assigns a failed or passed result.
            ServiceResult serviceResult = null;
            // The out parameter gets the incoming ticket first. If authentication throws before
            // writing a new one, the failed response still carries a ticket.
            authTicketUpdate = authTicket;
            // Out parameters must be assigned on every path, including the early return in the
            // catch. Null is what a caller sees when the call fails.
            objectList = null;
            try
            {
                // Authentication comes before the service is created, so an invalid ticket lands
                // in the catch and the core service is never reached.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // The two handlers are attached before any core call, so events the core service
                // raises during the call are answered by this class.
                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                // No range check on maxCount happens in this method. Zero or a negative count
                // reaches the core exactly as sent.
                var maxCountCore = Convert.ToCore_Int32(maxCount);

                // Receives the core result through the out argument below and is converted only
                // after the call returns.
                GdInternal.ObjectInfoEx[] objectListCore = null;

                // Failures inside the core surface here as exceptions and go to the catch below.
                service.FolderGetSomeObjects(idCore, maxCountCore, out objectListCore);

                // objectList is assigned only once the conversion has finished, so a conversion
                // that throws leaves it null in the failed response.
                objectList = Convert.ToWS_Array_ObjectInfoEx(objectListCore);
            }
            catch (Exception ex)
            {
                // Every exception ends up here, whether from the ticket check, an argument
                // conversion, the core call or an output conversion. It is turned into a failed
                // result instead of leaving the web method.
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                // The failed result is built from the caught exception.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                // This early return skips the passed result and the response parameter log, so a
                // failed call logs only the exception and the failed result.
                return serviceResult;
            }
            // Reached only when the whole try block has completed without an exception.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Response arrays are logged by length only. Three objects log as "<Array, Length=3>",
            // and a null array logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Response, new string[] { "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">" });
            return serviceResult;
        }

        #region Data Import/Export

        /// <summary>
        /// Imports a whole XML document into a folder in one request. The three methods that follow
        /// split the same import into numbered parts.
        /// </summary>
        [WebMethod]
        public ServiceResult FolderImportDataXml(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("VaultName")] string vaultName,
            [System.Xml.Serialization.XmlElement("KeysIncluded")] bool keysIncluded,
            [System.Xml.Serialization.XmlElement("XmlContent")] byte[] xmlContent,
            [System.Xml.Serialization.XmlElement("ImportUuids2Uuids")] KeyValuePair_String_String[] importUuids2Uuids,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Payloads are logged by size only. A 2048-byte document and two UUID pairs log as
            // "<Array, Length=2048>" and "<Dictionary, Length=2>", and either one may log as null.
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Length=" + importUuids2Uuids.Length.ToString()) + ">" });

            ServiceResult serviceResult = null;
            // The ticket is the only output, so nothing else needs presetting before the try.
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                var vaultNameCore = Convert.ToCore_String(vaultName);
                // keysIncluded and vaultName are passed on unchanged; this method gives them no
                // meaning of its own.
                var keysIncludedCore = Convert.ToCore_Boolean(keysIncluded);
                // The raw XML bytes are passed on without being parsed here, so malformed XML
                // fails inside the core and comes back as a failed result.
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                // The mapping travels on the wire as an array of pairs, a shape XmlSerializer can
                // handle where a dictionary type cannot. This call turns it into the core
                // dictionary.
                var importUuids2UuidsCore = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);

                // The core method returns nothing, so success means only that no exception was
                // thrown.
                service.FolderImportDataXml(idCore, vaultNameCore, keysIncludedCore, xmlContentCore, importUuids2UuidsCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the ticket is returned, so the response log has no parameter pairs.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Sends one part of the content for an upload started by
        /// FolderImportDataXmlContentPartStart. The uploadId links the part to that upload, and
        /// sequenceNumber marks its position.
        /// </summary>
        [WebMethod]
        public ServiceResult FolderImportDataXmlContentPartContinue(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("UploadId")] string uploadId,
            [System.Xml.Serialization.XmlElement("SequenceNumber")] int sequenceNumber,
            [System.Xml.Serialization.XmlElement("Content")] byte[] content,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // As in the single-shot import, each part is logged by byte length, never by content.
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "uploadId", "[" + uploadId + "]", "sequenceNumber", "[" + sequenceNumber.ToString() + "]", "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">" });

            ServiceResult serviceResult = null;
            // Only the ticket is returned; the part is acknowledged just by the passed result.
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                // The uploadId must be the value returned by the Start call for this folder. This
                // method does not check it.
                var uploadIdCore = Convert.ToCore_String(uploadId);
                // sequenceNumber reaches the core without a range check, so any ordering or
                // duplicate handling happens there.
                var sequenceNumberCore = Convert.ToCore_Int32(sequenceNumber);
                // A null or empty content array is passed on as well; its length is checked only
                // when logging.
                var contentCore = Convert.ToCore_Array_Byte(content);

                // Each part is its own web request with its own ticket check, so a long upload can
                // see the ticket refreshed between parts.
                service.FolderImportDataXmlContentPartContinue(idCore, uploadIdCore, sequenceNumberCore, contentCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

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
        /// Completes a chunked import. It takes the same vault name, keys flag and UUID mapping as
        /// the single-shot import, but names an uploadId and a part count in place of the content.
        /// </summary>
        [WebMethod]
        public ServiceResult FolderImportDataXmlContentPartFinish(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("VaultName")] string vaultName,
            [System.Xml.Serialization.XmlElement("KeysIncluded")] bool keysIncluded,
            [System.Xml.Serialization.XmlElement("UploadId")] string uploadId,
            [System.Xml.Serialization.XmlElement("NumberOfParts")] int numberOfParts,
            [System.Xml.Serialization.XmlElement("ImportUuids2Uuids")] KeyValuePair_String_String[] importUuids2Uuids,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // The log records the part count and the mapping size but no content; the content was
            // logged part by part in the Continue calls.
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "uploadId", "[" + uploadId + "]", "numberOfParts", "[" + numberOfParts.ToString() + "]", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Length=" + importUuids2Uuids.Length.ToString()) + ">" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                var vaultNameCore = Convert.ToCore_String(vaultName);
                var keysIncludedCore = Convert.ToCore_Boolean(keysIncluded);
                // Must be the same uploadId that was used for the Continue calls.
                var uploadIdCore = Convert.ToCore_String(uploadId);
                // numberOfParts is passed on unchanged; no comparison with the Continue calls sent
                // takes place in this method.
                var numberOfPartsCore = Convert.ToCore_Int32(numberOfParts);
                // Converted the same way as in FolderImportDataXml.
                var importUuids2UuidsCore = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);

                // The import itself runs in this call, so errors in the assembled XML are reported
                // here and not by Continue.
                service.FolderImportDataXmlContentPartFinish(idCore, vaultNameCore, keysIncludedCore, uploadIdCore, numberOfPartsCore, importUuids2UuidsCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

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
        /// Opens a chunked import for a folder. The only input is the folder id, and the output is
        /// the uploadId that the Continue and Finish calls take.
        /// </summary>
        [WebMethod]
        public ServiceResult FolderImportDataXmlContentPartStart(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("UploadId")] out string uploadId,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // On any failure the caller gets a null uploadId and must not go on with Continue.
            uploadId = null;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                // to caller
                string uploadIdCore = null;

                // The core generates the upload id and hands it back through the out argument.
                service.FolderImportDataXmlContentPartStart(idCore, out uploadIdCore);

                // uploadId is assigned only after the conversion succeeds, so it stays null if
                // anything before this throws.
                uploadId = Convert.ToWS_String(uploadIdCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The new id is logged in brackets, so a null id shows up as "[]".
            LogMethodParams(MethodParametersType.Response, new string[] { "uploadId", "[" + uploadId + "]" });
            return serviceResult;
        }
        #endregion

        /// <summary>
        /// Replaces a folder's data with the FolderInfoEx sent by the caller. The whole object is
        /// converted and handed to the core at once.
        /// </summary>
        [WebMethod(Description = "Updates the data of a folder.")]
        public ServiceResult FolderUpdate(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("FolderInfo")] FolderInfoEx folderInfo,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Only whether folderInfo is null is logged: "<FolderInfoEx>" when present and
            // "<FolderInfoEx, null>" when absent; none of its fields appear.
            LogMethodParams(MethodParametersType.Request, new string[] { "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var folderInfoCore = Convert.ToCore_FolderInfoEx(folderInfo);

                // A null folderInfo is not rejected here; it is converted and passed on, and any
                // resulting error comes back as a failed result.
                service.FolderUpdate(folderInfoCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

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
        /// Moves the folder with the given id under another parent. Both ids are plain strings
        /// passed through to the core.
        /// </summary>
        [WebMethod(Description = "Moves a folder to another parent folder.")]
        public ServiceResult FolderMoveTo(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("Id")] string id,
            [System.Xml.Serialization.XmlElement("ParentFolderId")] string parentFolderId,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Both ids are logged in brackets, so an empty or null parent id is visible in the log
            // as "[]".
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "parentFolderId", "[" + parentFolderId + "]" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var idCore = Convert.ToCore_String(id);
                // Any checks on the target parent happen in the core; this method only converts
                // the id.
                var parentFolderIdCore = Convert.ToCore_String(parentFolderId);

                // Nothing comes back from the core, so success is signalled only by the passed
                // result.
                service.FolderMoveTo(idCore, parentFolderIdCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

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
        /// Runs the core model sync. It sends three name lists and a sync mode, and gets back three
        /// lists of deleted names plus detailed lists of object and relationship types.
        /// </summary>
        [WebMethod]
        public ServiceResult GuiServiceSyncModel(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("GUIObjectTypeNameList")] string[] guiObjectTypeNameList,
            [System.Xml.Serialization.XmlElement("GUIRelationshipTypeNameList")] string[] guiRelationshipTypeNameList,
            [System.Xml.Serialization.XmlElement("GUIPackageNameList")] string[] guiPackageNameList,
            [System.Xml.Serialization.XmlElement("SyncMode")] SyncMode syncMode,
            [System.Xml.Serialization.XmlElement("DeletedObjectTypeNameList")] out string[] deletedObjectTypeNameList,
            [System.Xml.Serialization.XmlElement("DeletedRelationshipTypeNameList")] out string[] deletedRelationshipTypeNameList,
            [System.Xml.Serialization.XmlElement("DeletedPackageNameList")] out string[] deletedPackageNameList,
            [System.Xml.Serialization.XmlElement("ObjectTypeList")] out ObjTypeDetails[] objectTypeList,
            [System.Xml.Serialization.XmlElement("RelationshipTypeList")] out RelTypeDetails[] relationshipTypeList,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // All three input lists are logged by length only. For example 12 object types, 4
            // relationship types and no packages log as Length=12, Length=4 and null, followed by
            // the sync mode name.
            LogMethodParams(MethodParametersType.Request, new string[] { "guiObjectTypeNameList", "<Array, " + (guiObjectTypeNameList == null ? "null" : "Length=" + guiObjectTypeNameList.Length.ToString()) + ">", "guiRelationshipTypeNameList", "<Array, " + (guiRelationshipTypeNameList == null ? "null" : "Length=" + guiRelationshipTypeNameList.Length.ToString()) + ">", "guiPackageNameList", "<Array, " + (guiPackageNameList == null ? "null" : "Length=" + guiPackageNameList.Length.ToString()) + ">", "syncMode", "[" + syncMode.ToString() + "]" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // Each of the five output lists starts as null so that every out parameter is assigned
            // before the catch can return.
            deletedObjectTypeNameList = null;
            deletedRelationshipTypeNameList = null;
            deletedPackageNameList = null;
            objectTypeList = null;
            relationshipTypeList = null;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var guiObjectTypeNameListCore = Convert.ToCore_Array_String(guiObjectTypeNameList);
                var guiRelationshipTypeNameListCore = Convert.ToCore_Array_String(guiRelationshipTypeNameList);
                var guiPackageNameListCore = Convert.ToCore_Array_String(guiPackageNameList);
                // The wire SyncMode enum is mapped to its core counterpart; any value-by-value
                // mapping rules live in the converter.
                var syncModeCore = Convert.ToCore_SyncMode(syncMode);
                // to caller
                string[] deletedObjectTypeNameListCore = null;
                string[] deletedRelationshipTypeNameListCore = null;
                string[] deletedPackageNameListCore = null;
                GdInternal.ObjTypeDetails[] objectTypeListCore = null;
                GdInternal.RelTypeDetails[] relationshipTypeListCore = null;

                // All five results come back through out arguments in one core call.
                service.GuiServiceSyncModel(guiObjectTypeNameListCore, guiRelationshipTypeNameListCore, guiPackageNameListCore, syncModeCore, out deletedObjectTypeNameListCore, out deletedRelationshipTypeNameListCore, out deletedPackageNameListCore, out objectTypeListCore, out relationshipTypeListCore);

                // The outputs are assigned one after another. If a later conversion throws, the
                // lists assigned before it keep their converted values while the result reports
                // failure.
                deletedObjectTypeNameList = Convert.ToWS_Array_String(deletedObjectTypeNameListCore);
                deletedRelationshipTypeNameList = Convert.ToWS_Array_String(deletedRelationshipTypeNameListCore);
                deletedPackageNameList = Convert.ToWS_Array_String(deletedPackageNameListCore);
                // Object type and relationship type details need their own converters because they
                // are structured core types, not strings.
                objectTypeList = Convert.ToWS_Array_ObjTypeDetails(objectTypeListCore);
                relationshipTypeList = Convert.ToWS_Array_RelTypeDetails(relationshipTypeListCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // After success every output list is logged with its length or as null, in the same
            // order as the out parameters.
            LogMethodParams(MethodParametersType.Response, new string[] { "deletedObjectTypeNameList", "<Array, " + (deletedObjectTypeNameList == null ? "null" : "Length=" + deletedObjectTypeNameList.Length.ToString()) + ">", "deletedRelationshipTypeNameList", "<Array, " + (deletedRelationshipTypeNameList == null ? "null" : "Length=" + deletedRelationshipTypeNameList.Length.ToString()) + ">", "deletedPackageNameList", "<Array, " + (deletedPackageNameList == null ? "null" : "Length=" + deletedPackageNameList.Length.ToString()) + ">", "objectTypeList", "<Array, " + (objectTypeList == null ? "null" : "Length=" + objectTypeList.Length.ToString()) + ">", "relationshipTypeList", "<Array, " + (relationshipTypeList == null ? "null" : "Length=" + relationshipTypeList.Length.ToString()) + ">" });
            return serviceResult;
        }

        /// <summary>
        /// Runs the core data sync. It sends object and relationship strings, and gets back two
        /// lists of deleted entries and two lists of full object and relationship info.
        /// </summary>
        [WebMethod]
        public ServiceResult GuiServiceSyncData(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("GUIObjectList")] string[] guiObjectList,
            [System.Xml.Serialization.XmlElement("GUIRelationshipList")] string[] guiRelationshipList,
            [System.Xml.Serialization.XmlElement("DeletedObjectList")] out string[] deletedObjectList,
            [System.Xml.Serialization.XmlElement("DeletedRelationshipList")] out string[] deletedRelationshipList,
            [System.Xml.Serialization.XmlElement("ObjectList")] out ObjectInfoEx[] objectList,
            [System.Xml.Serialization.XmlElement("RelationshipList")] out RelationshipInfo[] relationshipList,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Only the lengths of the two input lists are logged, not the identifiers they
            // contain.
            LogMethodParams(MethodParametersType.Request, new string[] { "guiObjectList", "<Array, " + (guiObjectList == null ? "null" : "Length=" + guiObjectList.Length.ToString()) + ">", "guiRelationshipList", "<Array, " + (guiRelationshipList == null ? "null" : "Length=" + guiRelationshipList.Length.ToString()) + ">" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // All four result lists start as null so the catch path can return them unassigned.
            deletedObjectList = null;
            deletedRelationshipList = null;
            objectList = null;
            relationshipList = null;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var guiObjectListCore = Convert.ToCore_Array_String(guiObjectList);
                // Both string lists are converted the same way; a null list reaches the converter
                // as null.
                var guiRelationshipListCore = Convert.ToCore_Array_String(guiRelationshipList);
                // to caller
                string[] deletedObjectListCore = null;
                string[] deletedRelationshipListCore = null;
                GdInternal.ObjectInfoEx[] objectListCore = null;
                GdInternal.RelationshipInfo[] relationshipListCore = null;

                // One core call produces all four outputs.
                service.GuiServiceSyncData(guiObjectListCore, guiRelationshipListCore, out deletedObjectListCore, out deletedRelationshipListCore, out objectListCore, out relationshipListCore);

                // As in the model sync, the outputs are assigned in order, so a conversion that
                // throws leaves the earlier lists set and the later ones null.
                deletedObjectList = Convert.ToWS_Array_String(deletedObjectListCore);
                deletedRelationshipList = Convert.ToWS_Array_String(deletedRelationshipListCore);
                // Uses the same object converter as FolderGetSomeObjects, so both methods return
                // objects in the same wire shape.
                objectList = Convert.ToWS_Array_ObjectInfoEx(objectListCore);
                relationshipList = Convert.ToWS_Array_RelationshipInfo(relationshipListCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Each output is logged with its length or as null, and the log entry comes after the
            // passed result.
            LogMethodParams(MethodParametersType.Response, new string[] { "deletedObjectList", "<Array, " + (deletedObjectList == null ? "null" : "Length=" + deletedObjectList.Length.ToString()) + ">", "deletedRelationshipList", "<Array, " + (deletedRelationshipList == null ? "null" : "Length=" + deletedRelationshipList.Length.ToString()) + ">", "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">", "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length.ToString()) + ">" });
            return serviceResult;
        }

        /// <summary>
        /// Fetches relationship info for two id lists in one call. How the object ids and the
        /// relationship ids combine to select relationships is left to the core method.
        /// </summary>
        [WebMethod]
        public ServiceResult GuiServiceGetRelationships(
            [System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
            [System.Xml.Serialization.XmlElement("ObjectIdList")] string[] objectIdList,
            [System.Xml.Serialization.XmlElement("RelationshipIdList")] string[] relationshipIdList,
            [System.Xml.Serialization.XmlElement("RelationshipList")] out RelationshipInfo[] relationshipList,
            [System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Both id lists are logged by length only, so a null list shows as "<Array, null>".
            LogMethodParams(MethodParametersType.Request, new string[] { "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length.ToString()) + ">" });

            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // Stays null if anything fails, including the ticket check.
            relationshipList = null;
            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var service = ServiceFactory.CreateService<GdInternal.StudioService>();
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // from caller
                var objectIdListCore = Convert.ToCore_Array_String(objectIdList);
                // Each id list is converted on its own; either one may be null or empty when it
                // reaches the core.
                var relationshipIdListCore = Convert.ToCore_Array_String(relationshipIdList);
                // to caller
                GdInternal.RelationshipInfo[] relationshipListCore = null;

                // The core fills relationshipListCore through the out argument.
                service.GuiServiceGetRelationships(objectIdListCore, relationshipIdListCore, out relationshipListCore);

                // Uses the same relationship converter as GuiServiceSyncData, so both methods
                // return relationships in the same wire shape.
                relationshipList = Convert.ToWS_Array_RelationshipInfo(relationshipListCore);
            }
            catch (Exception ex)
            {
                LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A successful call logs the number of relationships returned, for example "<Array,
            // Length=7>".
            LogMethodParams(MethodParametersType.Response, new string[] { "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length.ToString()) + ">" });
            return serviceResult;
        }
    }
}
