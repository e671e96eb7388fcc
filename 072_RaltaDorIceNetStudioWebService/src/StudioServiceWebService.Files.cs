/*
 * Exposes file and file-content operations of StudioService as SOAP web methods on a ticket-based
 * web service. Every method follows one path: log the request values, authenticate the incoming
 * ticket and obtain the updated one, create a fresh StudioService through ServiceFactory, attach
 * the provider event handlers, convert each remaining parameter to its core type, call the
 * same-named service method, and convert any out values back for the wire. An exception anywhere
 * in that path is caught, logged and returned as a failed ServiceResult, while success returns a
 * passed result and then logs the response values. No fields are used between calls, so the three
 * FileWriteContentPart methods are linked only by the UploadId/CorrelationId pair the client sends
 * back.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    #region StudioServiceWebService

    public partial class StudioServiceWebService : TicketBasedWebService
    {
        #region Methods

        #region FileContentGetUsagesByUuid

        /// <summary>
        /// Retrieves the usages (file object and version) of a file content identified by UUID.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="uuid">Identifies the file content.</param>
        /// <param name="usages">The usages of the file content.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Retrieves the usages (file object and version) of a file content identified by UUID.")]
        public ServiceResult FileContentGetUsagesByUuid([XmlElement("AuthTicket")] string authTicket, [XmlElement("Uuid")] string uuid, [XmlElement("Usages")] out FileContentUsageInfo[] usages, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // The method name is logged before anything else. A call that fails in authentication
            // still leaves an entry naming the operation it tried.
            LogMethodHeader("FileContentGetUsagesByUuid");
            // Request values are wrapped in brackets so empty or whitespace values stay visible. A
            // null uuid concatenates as an empty string, so it logs as uuid [], the same as an
            // empty one.
            LogMethodParams(MethodParametersType.Request, 
                "uuid", "[" + uuid + "]");

            ServiceResult result = null;

            // The incoming ticket is copied to the outgoing one before the try. C# requires every
            // out parameter to be assigned on each return path, and the catch block returns early.
            // A caller whose request fails still gets a ticket value back.
            authTicketUpdate = authTicket;
            // Null is what the client receives for Usages whenever the call fails, because the
            // assignment further down is reached only after the service call and the conversion
            // both succeed.
            usages = null;

            try 
            {
                // Authentication is the first step inside the try. If it throws, no service is
                // created or called, and the catch turns the exception into a failed result.
                // Otherwise authTicketUpdate now holds the ticket value returned by this call
                // instead of the copy made above.
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // A new StudioService is created for each request and held only in this local, so
                // nothing from one request carries over to the next through this class.
                StudioService service = ServiceFactory.CreateService<StudioService>();

                // Both handlers are attached before the service method is called, so they are in
                // place for any provider request the service raises during that call. Moving the
                // subscriptions after the call would leave the service without them.
                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region uuid

                    // Wire-to-core conversion of the request value. The co_ prefix marks locals in
                    // the service layer's types, keeping them apart from the same-named web
                    // parameters.
                    String co_uuid = Convert.ToCore_String(uuid);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region usages

                    // The local is fully qualified as the domain type. The converter further down
                    // produces the type declared for the web out parameter, so the two are bridged
                    // only through Convert.
                    RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] co_usages;

                    #endregion
                    #endregion
 
                    // Same-named service method. The web layer adds authentication, conversion,
                    // logging and result wrapping, but no logic of its own.
                    service.FileContentGetUsagesByUuid(co_uuid, out co_usages);
 
                    #region initialize web service out parameters
                    #region usages

                    // Maps the service's usage array to the web out parameter. Until this line
                    // completes, usages keeps the null assigned before the try.
                    usages = Convert.ToWS_Array_FileContentUsageInfo(co_usages);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                // Catching Exception means any failure, whether in authentication, conversion or
                // the service call, becomes an ordinary response carrying a failed result. The
                // exception is not rethrown.
                LogException("FileContentGetUsagesByUuid", exception);

                result = CreateServiceResultFailed(exception);

                // The failure path logs the exception and the result but skips the response-value
                // log that the success path writes.
                LogServiceResult(result);

                return result;
            }

            // Reached only when nothing in the try threw.
            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Arrays are logged by length, never by content. Three usages log as <Array,
            // Length=3>, and a null array logs as <Array, null>.
            LogMethodParams(MethodParametersType.Response,
                "usages", "<Array, " + (usages == null ? "null" : "Length=" + usages.Length.ToString()) + ">");


            return result;
        }

        /// <summary>
        /// Reads the binary content from a file content identified by UUID.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="uuid">Identifies the file content.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Reads the binary content from a file content identified by UUID.")]
        public ServiceResult FileContentReadContentByUuid([XmlElement("AuthTicket")] string authTicket, [XmlElement("Uuid")] string uuid, [XmlElement("Content")] out byte[] content, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Same flow as the usages lookup, except the out value is the raw byte content of the
            // file content with this UUID.
            LogMethodHeader("FileContentReadContentByUuid");
            LogMethodParams(MethodParametersType.Request, 
                "uuid", "[" + uuid + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            // On failure content stays null. A null content alone does not separate a failure from
            // a service that returned null, but the ServiceResult does.
            content = null;

            try 
            {
                // Replaces the copied ticket in authTicketUpdate when it completes. If it throws,
                // the catch below returns whatever value authTicketUpdate holds at that point.
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region uuid

                    String co_uuid = Convert.ToCore_String(uuid);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region content

                    byte[] co_content;

                    #endregion
                    #endregion
 
                    // Reads the whole content in one reply. FileReadContentPart further down is
                    // the variant that returns a slice plus the total size.
                    service.FileContentReadContentByUuid(co_uuid, out co_content);
 
                    #region initialize web service out parameters
                    #region content

                    // Byte arrays have their own converter pair. ToWS_Array_Byte maps outgoing
                    // bytes here, and ToCore_Array_Byte maps incoming upload bytes in
                    // FileWriteContentPartContinue.
                    content = Convert.ToWS_Array_Byte(co_content);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileContentReadContentByUuid", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Only the length reaches the log, so a 1 MB read logs as Length=1048576 and no file
            // bytes are written.
            LogMethodParams(MethodParametersType.Response,
                "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">");


            return result;
        }

        /// <summary>
        /// Updates a file contents size and hash identified by UUID.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="uuid">Identifies the file content.</param>
        /// <param name="size">New content size in bytes</param>
        /// <param name="hash">New content SHA256 hash</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Updates a file contents size and hash identified by UUID.")]
        public ServiceResult FileContentUpdateByUuid([XmlElement("AuthTicket")] string authTicket, [XmlElement("Uuid")] string uuid, [XmlElement("Size")] long size, [XmlElement("Hash")] string hash, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Besides the ticket this method has no out values, so the response log at the end
            // carries no name/value pairs.
            LogMethodHeader("FileContentUpdateByUuid");
            LogMethodParams(MethodParametersType.Request, 
                "uuid", "[" + uuid + "]", "size", "[" + size.ToString() + "]", "hash", "[" + hash + "]");

            ServiceResult result = null;

            // The ticket is the only out parameter here, so it is the only value that must be
            // seeded before the try.
            authTicketUpdate = authTicket;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region uuid

                    String co_uuid = Convert.ToCore_String(uuid);

                    #endregion

                    #region size

                    // The source is long and the target Int64, which are the same type in C#.
                    Int64 co_size = Convert.ToCore_Int64(size);

                    #endregion

                    #region hash

                    // The hash passes through the same string converter as the uuid. Nothing in
                    // this method checks its length or format.
                    String co_hash = Convert.ToCore_String(hash);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #endregion
 
                    // Size and hash go to the service together. This layer does not compare them
                    // with each other or with stored content.
                    service.FileContentUpdateByUuid(co_uuid, co_size, co_hash);
 
                    #region initialize web service out parameters
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileContentUpdateByUuid", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Called with no name/value pairs because there is no out data to report.
            LogMethodParams(MethodParametersType.Response
                );


            return result;
        }

        /// <summary>
        /// Deletes a specific content version of a file object.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="id">The Id of the File object.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Deletes a specific content version of a file object.")]
        public ServiceResult FileDestroyContentVersion([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("Version")] long version, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Removes the single content version chosen by id and version. Other versions of the
            // file object are not named in this call.
            LogMethodHeader("FileDestroyContentVersion");
            LogMethodParams(MethodParametersType.Request, 
                "id", "[" + id + "]", "version", "[" + version.ToString() + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region id

                    String co_id = Convert.ToCore_String(id);

                    #endregion

                    #region version

                    // The version arrives as a long on the wire and is passed on as Int64, the
                    // same width.
                    Int64 co_version = Convert.ToCore_Int64(version);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #endregion
 
                    // Nothing comes back but the result. A passed result only means this service
                    // call returned without throwing.
                    service.FileDestroyContentVersion(co_id, co_version);
 
                    #region initialize web service out parameters
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileDestroyContentVersion", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Empty response log, matching the absence of out data.
            LogMethodParams(MethodParametersType.Response
                );


            return result;
        }

        /// <summary>
        /// Retrieves all content versions of a file object.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="id">The Id of the File object.</param>
        /// <param name="contentVersionList">The content versions of the file object.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Retrieves all content versions of a file object.")]
        public ServiceResult FileGetContentVersions([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("ContentVersionList")] out ContentVersionInfo[] contentVersionList, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Lists every content version of the file object named by id. The entries are returned
            // as the service produced them, with no filtering or sorting here.
            LogMethodHeader("FileGetContentVersions");
            LogMethodParams(MethodParametersType.Request, 
                "id", "[" + id + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            // The list stays null when any step below fails.
            contentVersionList = null;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region id

                    // Identifies the file object, not a file content. The UUID-based methods above
                    // address contents directly instead.
                    String co_id = Convert.ToCore_String(id);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region contentVersionList

                    RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] co_contentVersionList;

                    #endregion
                    #endregion
 
                    // The service fills the domain array. This layer does not change the number of
                    // entries it returned.
                    service.FileGetContentVersions(co_id, out co_contentVersionList);
 
                    #region initialize web service out parameters
                    #region contentVersionList

                    // Converted element type is ContentVersionInfo on both sides, with the domain
                    // type written out in full on the local above.
                    contentVersionList = Convert.ToWS_Array_ContentVersionInfo(co_contentVersionList);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileGetContentVersions", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Logs the version count, for example <Array, Length=5> for five versions. Version
            // details are not logged.
            LogMethodParams(MethodParametersType.Response,
                "contentVersionList", "<Array, " + (contentVersionList == null ? "null" : "Length=" + contentVersionList.Length.ToString()) + ">");


            return result;
        }

        /// <summary>
        /// Retrieves a URL to read a file directly from the vault. This method fails if the valut is not an HTTP/S Vault.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="id">The Id of the File object.</param>
        /// <param name="clientUrl">Determines whether the host part of the url should be resolved according to the ice client's http host connection, others the string "פhostפ" is used in the url.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Retrieves a URL to read a file directly from the vault. This method fails if the valut is not an HTTP/S Vault.")]
        public ServiceResult FileGetIceVaultUrlRead([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("Version")] long version, [XmlElement("ClientUrl")] bool clientUrl, [XmlElement("Url")] out string url, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Returns a URL for reading a file directly from the vault rather than the content
            // itself. The read is then left to the client.
            LogMethodHeader("FileGetIceVaultUrlRead");
            LogMethodParams(MethodParametersType.Request, 
                "id", "[" + id + "]", "version", "[" + version.ToString() + "]", "clientUrl", "[" + clientUrl.ToString() + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            // Null is the URL the client gets back on any failure, including a vault type the
            // service rejects.
            url = null;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region id

                    String co_id = Convert.ToCore_String(id);

                    #endregion

                    #region version

                    // Selects which version the URL points at. Unlike FileReadContent, this method
                    // has no form without a version.
                    Int64 co_version = Convert.ToCore_Int64(version);

                    #endregion

                    #region clientUrl

                    // Passed straight to the service, which decides how the host part of the URL
                    // is formed. This layer only converts the value.
                    Boolean co_clientUrl = Convert.ToCore_Boolean(clientUrl);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region url

                    String co_url;

                    #endregion
                    #endregion
 
                    // Three inputs, one string out.
                    service.FileGetIceVaultUrlRead(co_id, co_version, co_clientUrl, out co_url);
 
                    #region initialize web service out parameters
                    #region url

                    // Strings use a ToWS_String converter on the way out, mirroring ToCore_String
                    // on the way in.
                    url = Convert.ToWS_String(co_url);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileGetIceVaultUrlRead", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response,
                "url", "[" + url + "]");


            return result;
        }

        /// <summary>
        /// Reads the binary content from the current (newest) ContentVersion of a file object.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="id">The Id of the File object.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Reads the binary content from the current (newest) ContentVersion of a file object.")]
        public ServiceResult FileReadContent([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("Content")] out byte[] content, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Takes no version. It reads the newest content version, whereas FileReadContentPart
            // needs an explicit one.
            LogMethodHeader("FileReadContent");
            LogMethodParams(MethodParametersType.Request, 
                "id", "[" + id + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            // Stays null if authentication, the service call or conversion fails.
            content = null;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region id

                    String co_id = Convert.ToCore_String(id);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region content

                    byte[] co_content;

                    #endregion
                    #endregion
 
                    // The entire content is returned in one array. Large files can instead be
                    // fetched in slices with FileReadContentPart.
                    service.FileReadContent(co_id, out co_content);
 
                    #region initialize web service out parameters
                    #region content

                    // Same byte-array conversion as the UUID-based read.
                    content = Convert.ToWS_Array_Byte(co_content);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileReadContent", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Logs only the byte count of the newest version's content.
            LogMethodParams(MethodParametersType.Response,
                "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">");


            return result;
        }

        /// <summary>
        /// Reads a part of the binary content from a specific ContentVersion of a file object. Uses PartOffset and PartSize to specify the section of binary content to be retrieved. Returns the total size of the file content.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="id">The Id of the File object.</param>
        /// <param name="partOffset">The starting offset of the bytes.</param>
        /// <param name="partSize">The number of bytes to retrieve, use 0 to retrieve the whole file.</param>
        /// <param name="totalContentSize">The total size in bytes of the requested content.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Reads a part of the binary content from a specific ContentVersion of a file object. Uses PartOffset and PartSize to specify the section of binary content to be retrieved. Returns the total size of the file content.")]
        public ServiceResult FileReadContentPart([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("Version")] long version, [XmlElement("PartOffset")] long partOffset, [XmlElement("PartSize")] int partSize, [XmlElement("TotalContentSize")] out int totalContentSize, [XmlElement("PartContent")] out byte[] partContent, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // The partial read returns two values: a slice of bytes and the total content size.
            // Callers reading in parts use the total to know when to stop.
            LogMethodHeader("FileReadContentPart");
            LogMethodParams(MethodParametersType.Request, 
                "id", "[" + id + "]", "version", "[" + version.ToString() + "]", "partOffset", "[" + partOffset.ToString() + "]", "partSize", "[" + partSize.ToString() + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            // totalContentSize is a value type, so its failure default is 0 rather than null. A
            // failed call therefore reports a total of 0 alongside the failed result.
            totalContentSize = 0;
            partContent = null;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region id

                    String co_id = Convert.ToCore_String(id);

                    #endregion

                    #region version

                    Int64 co_version = Convert.ToCore_Int64(version);

                    #endregion

                    #region partOffset

                    // The offset keeps long width from the wire to the service.
                    Int64 co_partOffset = Convert.ToCore_Int64(partOffset);

                    #endregion

                    #region partSize

                    // partSize is an Int32 while partOffset is an Int64. The parameter docs let 0
                    // mean the whole file.
                    Int32 co_partSize = Convert.ToCore_Int32(partSize);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region totalContentSize

                    // Filled by the service together with the slice below, in the same call.
                    Int32 co_totalContentSize;

                    #endregion

                    #region partContent

                    byte[] co_partContent;

                    #endregion
                    #endregion
 
                    // A 150000-byte content read in 65536-byte parts needs three calls, at offsets
                    // 0, 65536 and 131072, because 3 × 65536 = 196608 covers it.
                    service.FileReadContentPart(co_id, co_version, co_partOffset, co_partSize, out co_totalContentSize, out co_partContent);
 
                    #region initialize web service out parameters
                    #region totalContentSize

                    // The total is converted separately from the bytes. It can therefore be set
                    // even when the slice is empty or null.
                    totalContentSize = Convert.ToWS_Int32(co_totalContentSize);

                    #endregion

                    #region partContent

                    // partContent keeps the null set before the try unless this conversion
                    // completes.
                    partContent = Convert.ToWS_Array_Byte(co_partContent);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileReadContentPart", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Both out values are logged. The total appears as a number and the slice only as a
            // length, for example totalContentSize [150000] and <Array, Length=65536>.
            LogMethodParams(MethodParametersType.Response,
                "totalContentSize", "[" + totalContentSize.ToString() + "]",
                "partContent", "<Array, " + (partContent == null ? "null" : "Length=" + partContent.Length.ToString()) + ">");


            return result;
        }

        /// <summary>
        /// Completes the FileContent creation started by the [FileWriteContentPartStart] method. Use the UploadId/CorrelationId pair retrieved from this method.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="folderId">The FolderId of the File object.</param>
        /// <param name="uploadId">The UploadId returned from the [FileWriteContentPartStart] method.</param>
        /// <param name="correlationId">The CorrelationId returned from the [FileWriteContentPartStart] method.</param>
        /// <param name="partCount">The number of upload parts.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Completes the FileContent creation started by the [FileWriteContentPartStart] method. Use the UploadId/CorrelationId pair retrieved from this method.")]
        public ServiceResult FileWriteContentPartComplete([XmlElement("AuthTicket")] string authTicket, [XmlElement("FolderId")] string folderId, [XmlElement("UploadId")] string uploadId, [XmlElement("CorrelationId")] string correlationId, [XmlElement("PartCount")] int partCount, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Final step of the chunked upload. Start issued the UploadId/CorrelationId pair and
            // Continue sent the parts; this call passes the folder, the pair and the part count to
            // the service.
            LogMethodHeader("FileWriteContentPartComplete");
            LogMethodParams(MethodParametersType.Request, 
                "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partCount", "[" + partCount.ToString() + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region folderId

                    // The folder id is sent again on every upload step. This method takes no file
                    // object id.
                    String co_folderId = Convert.ToCore_String(folderId);

                    #endregion

                    #region uploadId

                    String co_uploadId = Convert.ToCore_String(uploadId);

                    #endregion

                    #region correlationId

                    String co_correlationId = Convert.ToCore_String(correlationId);

                    #endregion

                    #region partCount

                    // With parts numbered from 1, an upload sent as parts 1 through 4 completes
                    // with partCount 4.
                    Int32 co_partCount = Convert.ToCore_Int32(partCount);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #endregion
 
                    // Matching against earlier Start and Continue calls happens in the service,
                    // since no upload state is held by this web service.
                    service.FileWriteContentPartComplete(co_folderId, co_uploadId, co_correlationId, co_partCount);
 
                    #region initialize web service out parameters
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileWriteContentPartComplete", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // No out data besides the ticket, so the response log is empty.
            LogMethodParams(MethodParametersType.Response
                );


            return result;
        }

        /// <summary>
        /// Adds binary content to a FileContent created by the [FileWriteContentPartStart] method. Use the UploadId/CorrelationId pair retrieved from this method.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="folderId">The FolderId of the File object.</param>
        /// <param name="uploadId">The UploadId returned from the [FileWriteContentPartStart] method.</param>
        /// <param name="correlationId">The CorrelationId returned from the [FileWriteContentPartStart] method.</param>
        /// <param name="partNumber">Contentpart sequential number starting with 1.</param>
        /// <param name="offset">The bytes offset the given content is positioned at on the FileContent.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Adds binary content to a FileContent created by the [FileWriteContentPartStart] method. Use the UploadId/CorrelationId pair retrieved from this method.")]
        public ServiceResult FileWriteContentPartContinue([XmlElement("AuthTicket")] string authTicket, [XmlElement("FolderId")] string folderId, [XmlElement("UploadId")] string uploadId, [XmlElement("CorrelationId")] string correlationId, [XmlElement("PartNumber")] int partNumber, [XmlElement("Offset")] long offset, [XmlElement("Content")] byte[] content, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // Middle step of the chunked upload. It sends one part and may be called once per part
            // between Start and Complete.
            LogMethodHeader("FileWriteContentPartContinue");
            LogMethodParams(MethodParametersType.Request, 
                "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partNumber", "[" + partNumber.ToString() + "]", "offset", "[" + offset.ToString() + "]", "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">");

            ServiceResult result = null;

            // Only the ticket needs a default here. This method has no other out parameter.
            authTicketUpdate = authTicket;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region folderId

                    String co_folderId = Convert.ToCore_String(folderId);

                    #endregion

                    #region uploadId

                    String co_uploadId = Convert.ToCore_String(uploadId);

                    #endregion

                    #region correlationId

                    String co_correlationId = Convert.ToCore_String(correlationId);

                    #endregion

                    #region partNumber

                    // The part number is passed as sent. This layer does not check that it starts
                    // at 1 or follows the previous part.
                    Int32 co_partNumber = Convert.ToCore_Int32(partNumber);

                    #endregion

                    #region offset

                    // Offset and part number are passed separately, and neither is derived from
                    // the other. For 65536-byte parts, part 1 sits at offset 0, part 2 at 65536
                    // and part 3 at 131072.
                    Int64 co_offset = Convert.ToCore_Int64(offset);

                    #endregion

                    #region content

                    // Incoming bytes use the core-side converter, the reverse direction of the
                    // ToWS conversion in the read methods.
                    byte[] co_content = Convert.ToCore_Array_Byte(content);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #endregion
 
                    // Six values go to the service in one call. Nothing from this call is kept
                    // here for the Complete step.
                    service.FileWriteContentPartContinue(co_folderId, co_uploadId, co_correlationId, co_partNumber, co_offset, co_content);
 
                    #region initialize web service out parameters
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileWriteContentPartContinue", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            // Empty response log, as this method returns no data.
            LogMethodParams(MethodParametersType.Response
                );


            return result;
        }

        /// <summary>
        /// Creates an empty FileContent and retrieves an UploadId/CorrelationId pair to enable uploads with the [FileWriteContentPartContinue] method.
        /// </summary>
        /// <param name="authTicket">Authentifizierungsticket mit Sitzungsinformationen</param>
        /// <param name="folderId">The FolderId of the File object.</param>
        /// <param name="vaultName">The (optional) name of a vault to store the file on. If Empty, the system''s default vault is used.</param>
        /// <param name="fileSize">The planned total file cotent size in bytes. May be 0 if file size is unknown at Start time (see ''ContinueUpload(..)''), but must be specified to enable Icevault uploads to choose the correct Icevault bucket.
        /// With total file size 0, files are stored into the "default" bucket.</param>
        /// <param name="fileHash">The planned SHA256 file hash. May be empty if file hash is unknown at Start time (closing upload with ''EndUpload(..)'' will query storing service for content hash if needed).
        /// Useful for an early hash verification with Icevault store.</param>
        /// <param name="authTicketUpdate">Authentifizierungsticket mit Sitzungsinformationen</param>
        [WebMethod(Description = @"Creates an empty FileContent and retrieves an UploadId/CorrelationId pair to enable uploads with the [FileWriteContentPartContinue] method.")]
        public ServiceResult FileWriteContentPartStart([XmlElement("AuthTicket")] string authTicket, [XmlElement("FolderId")] string folderId, [XmlElement("VaultName")] string vaultName, [XmlElement("FileSize")] long fileSize, [XmlElement("FileHash")] string fileHash, [XmlElement("UploadId")] out string uploadId, [XmlElement("CorrelationId")] out string correlationId, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate) 
        {
            // First step of the chunked upload. The two ids it returns must be sent back on every
            // later Continue and Complete call.
            LogMethodHeader("FileWriteContentPartStart");
            LogMethodParams(MethodParametersType.Request, 
                "folderId", "[" + folderId + "]", "vaultName", "[" + vaultName + "]", "fileSize", "[" + fileSize.ToString() + "]", "fileHash", "[" + fileHash + "]");

            ServiceResult result = null;

            authTicketUpdate = authTicket;
            uploadId = null;
            // Both ids stay null on failure, so a failed Start hands the client no pair to
            // continue with.
            correlationId = null;

            try 
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = ServiceFactory.CreateService<StudioService>();

                service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                {
                
                    #region initialize local in parameters
                    #region folderId

                    String co_folderId = Convert.ToCore_String(folderId);

                    #endregion

                    #region vaultName

                    // The parameter docs let an empty name select the system's default vault. This
                    // layer passes it through unchanged.
                    String co_vaultName = Convert.ToCore_String(vaultName);

                    #endregion

                    #region fileSize

                    // The parameter docs allow 0 when the size is unknown at start. The value is
                    // passed through without a range check.
                    Int64 co_fileSize = Convert.ToCore_Int64(fileSize);

                    #endregion

                    #region fileHash

                    String co_fileHash = Convert.ToCore_String(fileHash);

                    #endregion
                    #endregion

                    #region initialize local out/ref parameters
                    #region uploadId

                    String co_uploadId;

                    #endregion

                    #region correlationId

                    String co_correlationId;

                    #endregion
                    #endregion
 
                    // The only method in this group with two string out values. Both come from
                    // this single service call.
                    service.FileWriteContentPartStart(co_folderId, co_vaultName, co_fileSize, co_fileHash, out co_uploadId, out co_correlationId);
 
                    #region initialize web service out parameters
                    #region uploadId

                    // uploadId and correlationId are converted one after the other. If the second
                    // conversion throws, the catch runs, and because uploadId has already been
                    // set, the failed response still carries it.
                    uploadId = Convert.ToWS_String(co_uploadId);

                    #endregion

                    #region correlationId

                    correlationId = Convert.ToWS_String(co_correlationId);

                    #endregion
                    #endregion
                }    
            }
            catch(Exception exception) 
            {
                LogException("FileWriteContentPartStart", exception);

                result = CreateServiceResultFailed(exception);

                LogServiceResult(result);

                return result;
            }

            result = CreateServiceResultPassed();

            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response,
                "uploadId", "[" + uploadId + "]",
                "correlationId", "[" + correlationId + "]");


            return result;
        }

        #endregion
        #endregion
    }
    #endregion
}
