/*
 * Exposes the permission operations of StudioService as SOAP web methods: granting a permission,
 * applying a folder's permissions to its subfolders, reading the authorization levels, and listing
 * the permissions on an item. Each method logs the request, authenticates and renews the ticket,
 * and builds a fresh StudioService with the authorization and infrastructure provider handlers
 * attached. It then converts its arguments through Convert, calls the service and maps any results
 * back. Exceptions of any kind become a failed ServiceResult. Items are addressed by an
 * AuthorizedItemType plus an ID, and the web-service enum is converted to its domain counterpart
 * before each call.
 */
using System;
using System.Web.Services;
using System.Xml.Serialization;

using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        // AuthAdd
        [WebMethod(Description = @"Adds a permission.")]
        public ServiceResult AuthAdd(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthItemType")] AuthorizedItemType authItemType,
			[XmlElement("Id")] string id,
			[XmlElement("PartyId")] string partyId,
			[XmlElement("AuthLevel")] int authLevel,
			[XmlElement("PropagateToSubItems")] bool propagateToSubItems,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AuthAdd");
            // Enum, int and bool arguments are logged through ToString inside brackets; for
            // example, authLevel 2 with propagation off logs as "[2]" and "[False]".
            LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]",
				"partyId", "[" + partyId + "]",
				"authLevel", "[" + authLevel.ToString() + "]",
				"propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            ServiceResult serviceResult = null;
			// Seeded with the incoming ticket so the out parameter has a value even if
			// authentication throws before renewing it.
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				// Handlers are attached to this request's own service instance before the call, so
				// they are in place if the service raises these events.
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType coreAuthItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string coreId = Convert.ToCore_String(id);
				string corePartyId = Convert.ToCore_String(partyId);
				// The int and the bool pass through Convert just like the strings, so every
				// argument crosses the same web-service-to-core mapping.
				int coreAuthLevel = Convert.ToCore_Int32(authLevel);
				bool corePropagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);
				// A permission is defined by the item (type and ID), the party, the level and the
				// propagation flag, all passed in one call.
				service.AuthAdd(coreAuthItemType, coreId, corePartyId, coreAuthLevel, corePropagateToSubItems);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AuthAdd", exception);

				// Any failure, whether in authentication, conversion or the service call, ends
				// here and comes back as a failed result instead of an exception.
				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        // AuthApplyToSubstructure
        [WebMethod(Description = @"Applies the permissions and qualifications of a folder recursively to its subfolders.")]
        public ServiceResult AuthApplyToSubstructure(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthItemType")] AuthorizedItemType authItemType,
			[XmlElement("Id")] string id,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AuthApplyToSubstructure");
            LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType coreAuthItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string coreId = Convert.ToCore_String(id);
				// Only the item type and ID are sent; which permissions are copied, and to which
				// subfolders, is left to the service call.
				service.AuthApplyToSubstructure(coreAuthItemType, coreId);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AuthApplyToSubstructure", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        // AuthGetLevels
        [WebMethod(Description = @"Gets the authorization levels with their display name.")]
        public ServiceResult AuthGetLevels(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthLevelList")] out AuthLevelInfo[] authLevelList,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AuthGetLevels");
            // The ticket is the only input, so no request values are logged.
            LogMethodParams(MethodParametersType.Request);

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			authLevelList = null;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] coreAuthLevelList = null;
				// The levels come back through an out parameter and are mapped to web-service
				// objects at the next step.
				service.AuthGetLevels(out coreAuthLevelList);

				// If this conversion throws, authLevelList stays null in the failed response.
				authLevelList = Convert.ToWS_Array_AuthLevelInfo(coreAuthLevelList);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AuthGetLevels", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
		    // Logs the count of levels, not their names: five levels log as "<Array, Length=5>".
		    LogMethodParams(MethodParametersType.Response,
				"authLevelList", "<Array, " + ((authLevelList == null) ? "null" : "Length=" + authLevelList.Length.ToString()) + ">");

            return serviceResult;
        }

        // AuthGetList
        [WebMethod(Description = @"Retrieves the permissions for an item (profile, folder, object, party or package).")]
        public ServiceResult AuthGetList(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthItemType")] AuthorizedItemType authItemType,
			[XmlElement("Id")] string id,
			[XmlElement("AuthList")] out AuthAssignmentInfo[] authList,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AuthGetList");
            LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			authList = null;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType coreAuthItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string coreId = Convert.ToCore_String(id);
				RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] coreAuthList = null;
				// The converted item type and ID select the item, and its assignments come back
				// through the out array.
				service.AuthGetList(coreAuthItemType, coreId, out coreAuthList);

				authList = Convert.ToWS_Array_AuthAssignmentInfo(coreAuthList);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AuthGetList", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
		    // Only the number of assignments is logged; a null list logs as "<Array, null>", and
		    // the call is still reported as passed.
		    LogMethodParams(MethodParametersType.Response,
				"authList", "<Array, " + ((authList == null) ? "null" : "Length=" + authList.Length.ToString()) + ">");

            return serviceResult;
        }
    }
}
