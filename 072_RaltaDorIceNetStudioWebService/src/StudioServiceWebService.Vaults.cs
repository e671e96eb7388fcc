/*
 * Exposes vault operations of the studio service as SOAP web methods. Each method follows the same
 * path: it logs the request, authenticates the caller's ticket, creates a StudioService,
 * subscribes its provider events, converts the web-service arguments into domain types, calls the
 * matching service method, and converts any result back. Exceptions at any step become a failed
 * ServiceResult instead of a SOAP fault. In every method, authTicketUpdate returns the ticket the
 * caller should use next.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    /// <summary>
    /// IceNet StudioService web service.<br/>
    /// This web service is part of the IceNet API.<br/>
    /// </summary>
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>
        /// Deletes a specific vault.
        /// </summary>
        [WebMethod(Description = "Deletes a specific vault.")]
        public ServiceResult VaultDelete( [XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            // Request logging happens before authentication, so rejected calls are logged too.
            // Each value is wrapped in brackets, and because string concatenation turns null into
            // an empty string, a null id and an empty id both log as "[]".
            LogMethodHeader( "VaultDelete" );
            LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]" );
            ServiceResult serviceResult = null;
            // Pre-assigning the out ticket lets the catch block return without leaving an out
            // parameter unassigned. The caller gets back the ticket it sent unless authentication
            // has already replaced it.
            authTicketUpdate = authTicket;
            try
            {
                // Authentication runs first and inside the try. A rejected ticket therefore stops
                // the call before any service is created, and it comes back as a failed result
                // rather than an unhandled exception.
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                // The factory supplies the service for this request. The subscriptions and the
                // call below all act on this instance.
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                // Both events are subscribed before the service call, so a provider request the
                // service raises while running VaultDelete reaches these handlers; subscribing
                // afterwards would miss it.
                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                // Arguments pass through Convert before reaching the domain service, so string
                // inputs go through the same mapping layer as structured ones.
                System.String id_1 = Convert.ToCore_String(id);
                pService.VaultDelete(id_1);
            }
            catch (System.Exception ex)
            {
                // Catching System.Exception means any failure (authentication, conversion, the
                // service call) ends here. The failure path logs the result but skips the
                // response-parameter log.
                LogException( "VaultDelete", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            // This is reached only when the whole try block completed, so a passed result means
            // the delete call returned without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // VaultDelete has no output values, so the response log carries only the call type.
            LogMethodParams( MethodParametersType.Response );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves file content records by UUID prefix.<br /> If the VaultName parameter is left blank, file content records from all vaults are retrieved.<br /> Make sure that the FileContentUuidPrefix is sufficiently selective to prevent huge result sets.
        /// </summary>
        [WebMethod(Description = "Retrieves file content records by UUID prefix. If the VaultName parameter is left blank, file content records from all vaults are retrieved. Make sure that the FileContentUuidPrefix is sufficiently selective to prevent huge result sets.")]
        public ServiceResult VaultGetFileContentInventory( [XmlElement("AuthTicket")]string authTicket, [XmlElement("VaultName")]string vaultName, [XmlElement("FileContentUuidPrefix")]string fileContentUuidPrefix, [XmlElement("FileContentInventory")]out System.Collections.Generic.List<FileContentInfo> fileContentInventory, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetFileContentInventory" );
            // Both filter values are logged as given, before conversion; an empty vaultName logs
            // as "[]".
            LogMethodParams( MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidPrefix", "[" + fileContentUuidPrefix + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // The output starts as null and is assigned only by the last statement in the try
            // block. Any exception before that point, including one in the conversion, leaves the
            // caller with a null inventory next to the failed result.
            fileContentInventory = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String vaultName_1 = Convert.ToCore_String(vaultName);
                System.String fileContentUuidPrefix_1 = Convert.ToCore_String(fileContentUuidPrefix);
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory_1 = null;
                // The domain service fills a domain-typed list through its out parameter. That
                // list is only reachable through the conversion on the next line.
                pService.VaultGetFileContentInventory(vaultName_1, fileContentUuidPrefix_1, out fileContentInventory_1);
                // The list is mapped element type by element type from the domain FileContentInfo
                // to the web-service FileContentInfo before it is returned.
                fileContentInventory = Convert.ToWS_List_FileContentInfo(fileContentInventory_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetFileContentInventory", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // Only the size of the result is logged, never its records: a list of 3 entries logs
            // as "<List, Count=3>", and a null list logs as "<List, null>".
            LogMethodParams( MethodParametersType.Response, "fileContentInventory", "<List, " + ((fileContentInventory == null) ? "null" : "Count=" + fileContentInventory.Count) + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves file content records page by page.<br /> Use the FileContentUuidGreaterThan and MaxResults parameters to iterate through the result pages.<br /> If the VaultName parameter is left blank, file content records from all vaults are retrieved.
        /// </summary>
        [WebMethod(Description = "Retrieves file content records page by page. Use the FileContentUuidGreaterThan and MaxResults parameters to iterate through the result pages. If the VaultName parameter is left blank, file content records from all vaults are retrieved.")]
        public ServiceResult VaultGetFileContentInventory2( [XmlElement("AuthTicket")]string authTicket, [XmlElement("VaultName")]string vaultName, [XmlElement("FileContentUuidGreaterThan")]string fileContentUuidGreaterThan, [XmlElement("UnreferencedOnly")]bool unreferencedOnly, [XmlElement("MaxResults")]int maxResults, [XmlElement("FileContentInventory")]out System.Collections.Generic.List<FileContentInfo> fileContentInventory, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetFileContentInventory2" );
            // The boolean and integer inputs are logged through string concatenation, so
            // unreferencedOnly appears as "[True]" or "[False]" and maxResults as, for example,
            // "[50]".
            LogMethodParams( MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidGreaterThan", "[" + fileContentUuidGreaterThan + "]", "unreferencedOnly", "[" + unreferencedOnly + "]", "maxResults", "[" + maxResults + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            fileContentInventory = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String vaultName_1 = Convert.ToCore_String(vaultName);
                System.String fileContentUuidGreaterThan_1 = Convert.ToCore_String(fileContentUuidGreaterThan);
                // Value-type inputs go through the same Convert layer as strings, keeping every
                // argument on a single mapping path into the domain call.
                System.Boolean unreferencedOnly_1 = Convert.ToCore_Boolean(unreferencedOnly);
                System.Int32 maxResults_1 = Convert.ToCore_Int32(maxResults);
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory_1 = null;
                // The paging cursor, the unreferenced flag and the page size all pass to the
                // service unchanged after conversion. Which records form a page is decided by the
                // service, not here.
                pService.VaultGetFileContentInventory2(vaultName_1, fileContentUuidGreaterThan_1, unreferencedOnly_1, maxResults_1, out fileContentInventory_1);
                fileContentInventory = Convert.ToWS_List_FileContentInfo(fileContentInventory_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetFileContentInventory2", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            LogMethodParams( MethodParametersType.Response, "fileContentInventory", "<List, " + ((fileContentInventory == null) ? "null" : "Count=" + fileContentInventory.Count) + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves file content records filtered by specified criteria.<br /> If the VaultName parameter is left blank, file content records from all vaults are retrieved.
        /// </summary>
        [WebMethod(Description = "Retrieves file content records filtered by specified criteria. If the VaultName parameter is left blank, file content records from all vaults are retrieved.")]
        public ServiceResult VaultGetFileContents( [XmlElement("AuthTicket")]string authTicket, [XmlElement("VaultName")]string vaultName, [XmlElement("FileContentFilter")]FileContentFilterInfo fileContentFilter, [XmlElement("MaxResults")]int maxResults, [XmlElement("FileContentInventory")]out System.Collections.Generic.List<FileContentInfo> fileContentInventory, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetFileContents" );
            // The filter object is not expanded in the log. It appears as
            // "<FileContentFilterInfo>" when present and as "<FileContentFilterInfo, null>" when
            // absent.
            LogMethodParams( MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentFilter", "<FileContentFilterInfo" + ((fileContentFilter == null) ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            fileContentInventory = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String vaultName_1 = Convert.ToCore_String(vaultName);
                // The web-service filter type is converted into the domain filter type. What a
                // null filter turns into is up to Convert.
                RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo fileContentFilter_1 = Convert.ToCore_FileContentFilterInfo(fileContentFilter);
                System.Int32 maxResults_1 = Convert.ToCore_Int32(maxResults);
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory_1 = null;
                // This uses the same out-list contract as the other inventory methods, so the
                // conversion and the Count log after it work the same way.
                pService.VaultGetFileContents(vaultName_1, fileContentFilter_1, maxResults_1, out fileContentInventory_1);
                fileContentInventory = Convert.ToWS_List_FileContentInfo(fileContentInventory_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetFileContents", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            LogMethodParams( MethodParametersType.Response, "fileContentInventory", "<List, " + ((fileContentInventory == null) ? "null" : "Count=" + fileContentInventory.Count) + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves the data of the vault.
        /// </summary>
        [WebMethod(Description = "Retrieves the data of the vault.")]
        public ServiceResult VaultGetInfo( [XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("VaultInfo")]out VaultInfo vaultInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetInfo" );
            LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            vaultInfo = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String id_1 = Convert.ToCore_String(id);
                // The initial value is never read, because an out argument is always assigned by
                // the callee before it returns.
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo vaultInfo_1 = default(RaltaDor.IceNet.Domain.Development.Service.VaultInfo);
                pService.VaultGetInfo(id_1, out vaultInfo_1);
                // The domain VaultInfo is mapped to the web-service VaultInfo. Only the converted
                // object leaves the method.
                vaultInfo = Convert.ToWS_VaultInfo(vaultInfo_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetInfo", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // The vault data itself is not logged, only whether an object was returned.
            LogMethodParams( MethodParametersType.Response, "vaultInfo", "<VaultInfo" + ((vaultInfo == null) ? ", null" : "") + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves all vaults.
        /// </summary>
        [WebMethod(Description = "Retrieves all vaults.")]
        public ServiceResult VaultGetList( [XmlElement("AuthTicket")]string authTicket, [XmlElement("VaultList")]out VaultInfo[] vaultList, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetList" );
            // The request log is written with no parameter pairs because the only input is the
            // ticket, which is never logged.
            LogMethodParams( MethodParametersType.Request );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            vaultList = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo[] vaultList_1 = null;
                // The vault list comes back as an array rather than a List, unlike the file
                // content methods, so it uses an array conversion.
                pService.VaultGetList(out vaultList_1);
                vaultList = Convert.ToWS_Array_VaultInfo(vaultList_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetList", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // Arrays are logged by Length: 4 vaults log as "<Array, Length=4>".
            LogMethodParams( MethodParametersType.Response, "vaultList", "<Array, " + ((vaultList == null) ? "null" : "Length=" + vaultList.Length) + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves parameters for the vault protocol.<br/> Requires [System.All] permission because of sensitive information transferred.
        /// </summary>
        [WebMethod(Description = "Retrieves parameters for the vault protocol. Requires [System.All] permission because of sensitive information transferred.")]
        public ServiceResult VaultGetParameters( [XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("VaultParameters")]out VaultParameter[] vaultParameters, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetParameters" );
            LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            vaultParameters = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String id_1 = Convert.ToCore_String(id);
                // Vault parameters use the VaultParameter type from the Core.Database namespace,
                // not the domain service namespace used for the other vault types.
                RaltaDor.IceNet.Core.Database.VaultParameter[] vaultParameters_1 = null;
                pService.VaultGetParameters(id_1, out vaultParameters_1);
                // Parameter arrays are converted in both directions by a matching pair of Convert
                // methods, ToWS here and ToCore in VaultSetParameters.
                vaultParameters = Convert.ToWS_Array_VaultParameter(vaultParameters_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetParameters", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // Only the array length is logged, so the parameter values returned by this method
            // never reach the log.
            LogMethodParams( MethodParametersType.Response, "vaultParameters", "<Array, " + ((vaultParameters == null) ? "null" : "Length=" + vaultParameters.Length) + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Retrieves the data of the vault protocol.
        /// </summary>
        [WebMethod(Description = "Retrieves the data of the vault protocol.")]
        public ServiceResult VaultGetProtocolInfoByName( [XmlElement("AuthTicket")]string authTicket, [XmlElement("Name")]string name, [XmlElement("VaultProtocolInfo")]out VaultProtocolInfo vaultProtocolInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultGetProtocolInfoByName" );
            LogMethodParams( MethodParametersType.Request, "name", "[" + name + "]" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            vaultProtocolInfo = null;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String name_1 = Convert.ToCore_String(name);
                RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo vaultProtocolInfo_1 = default(RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo);
                pService.VaultGetProtocolInfoByName(name_1, out vaultProtocolInfo_1);
                vaultProtocolInfo = Convert.ToWS_VaultProtocolInfo(vaultProtocolInfo_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultGetProtocolInfoByName", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            LogMethodParams( MethodParametersType.Response, "vaultProtocolInfo", "<VaultProtocolInfo" + ((vaultProtocolInfo == null) ? ", null" : "") + ">" );

            return serviceResult;
        }

        /// <summary>
        /// Sets parameters for the vault protocol.<br/> Deletes all parameters that are not provided.
        /// </summary>
        [WebMethod(Description = "Sets parameters for the vault protocol. Deletes all parameters that are not provided.")]
        public ServiceResult VaultSetParameters( [XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("VaultParameters")]VaultParameter[] vaultParameters, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultSetParameters" );
            // The incoming parameter array is logged by length only. A null array logs as "<Array,
            // null>" and is still passed on to the conversion.
            LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]", "vaultParameters", "<Array, " + ((vaultParameters == null) ? "null" : "Length=" + vaultParameters.Length) + ">" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                System.String id_1 = Convert.ToCore_String(id);
                // The web-service array is mapped into the Core.Database array type the service
                // expects.
                RaltaDor.IceNet.Core.Database.VaultParameter[] vaultParameters_1 = Convert.ToCore_Array_VaultParameter(vaultParameters);
                pService.VaultSetParameters(id_1, vaultParameters_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultSetParameters", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            LogMethodParams( MethodParametersType.Response );

            return serviceResult;
        }

        /// <summary>
        /// Updates the data of a vault.
        /// </summary>
        [WebMethod(Description = "Updates the data of a vault.")]
        public ServiceResult VaultUpdate( [XmlElement("AuthTicket")]string authTicket, [XmlElement("VaultInfo")]VaultInfo vaultInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader( "VaultUpdate" );
            // The incoming vault data is not logged field by field, only whether an object was
            // supplied.
            LogMethodParams( MethodParametersType.Request, "vaultInfo", "<VaultInfo" + ((vaultInfo == null) ? ", null" : "") + ">" );
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            try
            {
                AuthenticateUserAndUpdateTicket( authTicket, out authTicketUpdate );
                StudioService pService = ServiceFactory.CreateService<StudioService>();

                pService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                // The whole VaultInfo is converted and handed over; which fields the update
                // applies is decided by the service.
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo vaultInfo_1 = Convert.ToCore_VaultInfo(vaultInfo);
                pService.VaultUpdate(vaultInfo_1);
            }
            catch (System.Exception ex)
            {
                LogException( "VaultUpdate", ex );
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult( serviceResult );
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult( serviceResult );
            // Like VaultDelete, a passed update has no output values to log.
            LogMethodParams( MethodParametersType.Response );

            return serviceResult;
        }
    }
}
