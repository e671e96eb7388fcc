using System;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Web.Service.TicketBased
{
    /// <summary>
    /// Provides additional services for authentication.
    /// </summary>
    public class AuthenticationSupportService : IceNetService
    {
        /// <summary>
        /// Creates an SDK ticket with a custom expiration period.
        /// </summary>
        /// <param name="expiration">Ticket expiration period in minutes.</param>
        /// <returns>The new authentication ticket.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.Web.Authentication")]
        [Description("Creates an authentication ticket with a custom expiration period.")]
        [return: ServiceParameter("Ticket")]
        [return: Description("The new authentication ticket.")]
        public string AuthenticationSupportCreateTicket([ServiceParameter("Expiration")]
                                                          [Description("Ticket expiration period in minutes.")]
                                                          int expiration)
        {
            // The feature is off unless configuration switches it on; when off, every call fails
            // here.
            if (!WebConfig.Settings.Service.AuthenticationCustomTimeoutEnabled)
            {
                throw new ApplicationException("Custom authentication timeout is not enabled in configuration.");
            }

            // An empty profile name means no extra permission is needed; otherwise level 10 on
            // that profile is required.
            if (!string.IsNullOrEmpty(WebConfig.Settings.Service.AuthenticationCustomTimeoutProfile))
            {
                CheckAuthorization(WebConfig.Settings.Service.AuthenticationCustomTimeoutProfile, AuthorizationLevel.Read);
            }

            // A maximum of 0 or less means no upper limit. Example: with a maximum of 480, a
            // request of 600 minutes is refused.
            if (WebConfig.Settings.Service.AuthenticationCustomTimeoutMax > 0 &&
                WebConfig.Settings.Service.AuthenticationCustomTimeoutMax < expiration)
            {
                throw new ApplicationException("Custom authentication timeout greater than " + WebConfig.Settings.Service.AuthenticationCustomTimeoutMax + " minutes is not allowed by configuration.");
            }

            // The ticket is issued for the caller's own user name, expiring this many minutes from
            // now in UTC. Zero or negative minutes are not rejected here.
            return TicketBasedWebService.CreateTicket(IceNetUserName, DateTime.UtcNow + TimeSpan.FromMinutes(expiration), "");
        }

        /// <summary>
        /// Retrieves the user name and the period of time an authentication ticket is still valid.
        /// </summary>
        /// <param name="ticket">The authentication ticket.</param>
        /// <param name="userName">The user name included in the ticket.</param>
        /// <param name="expiration">The expiration time in minutes. Negative numbers indicate that the ticket is already expired.</param>
        [ServiceMethod]
        [ServiceCategory("IceNet.Web.Authentication")]
        [Description("Retrieves the user name and the period of time an authentication ticket is still valid.")]
        public void AuthenticationSupportGetTicketInfo([ServiceParameter("Ticket")]
                                         [Description("The authentication ticket.")]
                                         string ticket,
                                         [ServiceParameter("UserName")]
                                         [Description("The user name included in the ticket.")]
                                         out string userName,
                                         [ServiceParameter("Expiration")]
                                         [Description("The expiration time in minutes. Negative numbers indicate that the ticket is alread expired.")]
                                         out int expiration)
        {
            // Whatever DecryptTicket raises on a bad ticket goes straight to the caller.
            var ticketInfo = TicketBasedWebService.DecryptTicket(ticket);

            userName = ticketInfo.Name;
            // The cast truncates toward zero: 90.7 minutes left gives 90, and 30 seconds past
            // expiry gives 0, not -1.
            expiration = (int)(ticketInfo.Expiration - DateTime.UtcNow).TotalMinutes;
        }
    }
}
