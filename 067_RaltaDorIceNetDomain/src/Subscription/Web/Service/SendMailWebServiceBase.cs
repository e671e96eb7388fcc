using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Web.Service;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Web.Service
{
    /// <summary>
    /// Dienstschnittstelle die Aufträge für den SendMail-WIN-Dienst bereitstellt
    /// </summary>
    public class SendMailWebServiceBase : TicketBasedWebService
    {
        // Hilfsobjekte
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("main");

        /// <summary>
        /// Erzeugt eine neue Instanz
        /// </summary>
        public SendMailWebServiceBase()
            : base()
        { }

        /// <summary>
        /// Sitzung anmelden
        /// </summary>
        /// <param name="User">Sitzungsbenutzer</param>
        /// <param name="Password">Passwort</param>
        /// <param name="authTicket"></param>
        /// <returns></returns>
        [WebMethod(EnableSession = false)]
        public override ServiceResult Login(
            [XmlElement("User")] String User,
            [XmlElement("Password")] String Password,
            [XmlElement("AuthTicket")] out string authTicket)
        {
            return base.Login(User, Password, out authTicket);
        }

        /// <summary>
        /// Liefert eine Liste der Nutzer, die Benachrichtigungen nach emailFrequenz
        /// verschickt bekommen.
        /// </summary>
        /// <param name="authTicket"></param>
        /// <param name="findUsersQueryResults"></param>
        /// <param name="authTicketUpdate"></param>
        /// <returns></returns>
        [WebMethod]
        public ServiceResult GetUsers(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("FindUsersQueryResults")] out BusinessObjects.Queries.FindUsersQueryResult[] findUsersQueryResults,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The out parameter is pre-filled so that a failure in authentication still returns
            // the ticket that came in.
            authTicketUpdate = authTicket;
            try
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // users folder
                string userFolderId =
                    UserManagement.UserManagementUtils.GetUserManagementFolder(Repository).Id;

                // find users list
                var query = new BusinessObjects.Queries.FindUsersQuery(Repository);
                // The query's own filter is coarse. The loop below narrows the result to users
                // whose mail is due at this moment.
                findUsersQueryResults = query.Execute(userFolderId, 0);

                //
                // => Filter users again:
                //
                // The sql-filter in the query cannot filter out the severals minutes intervals 
                // wheter a check for new mails is due.
                // Some time elapsed since the last query on fetching users, so we 
                // need to filter out users, that have some of their next send dates 
                // in the past.
                //
                DateTime utcNow = DateTime.UtcNow;
                List<BusinessObjects.Queries.FindUsersQueryResult> filteredUsersList =
                    new List<BusinessObjects.Queries.FindUsersQueryResult>();
                foreach (var findUser in findUsersQueryResults)
                {
                    if (SendMail.IsMailDueForUser(findUser, utcNow))
                    {
                        filteredUsersList.Add(findUser);
                    }
                }
                findUsersQueryResults = filteredUsersList.ToArray();
            }
            catch (Exception ex)
            {
                s_pLog.Debug("GetUsers: " + ex.Message, ex);
                // On failure the caller receives a null array together with a failed result, not
                // an empty array.
                findUsersQueryResults = null;
                return ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            return ServiceResultBuilder.CreateServiceResultPassed();
        }

        /// <summary>
        /// Liefert die nächste Benachrichtigungemail für das spezifiezierte
        /// Abonnementobjekt
        /// </summary>
        /// <param name="authTicket"></param>
        /// <param name="findUsersQueryResult"></param>
        /// <param name="sSendStartDate"></param>
        /// <param name="email"></param>
        /// <param name="authTicketUpdate"></param>
        /// <returns></returns>
        [WebMethod]
        public ServiceResult GetMailToSendForUser(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("FindUsersQueryResult")] BusinessObjects.Queries.FindUsersQueryResult findUsersQueryResult,
            [XmlElement("EMail")] out EMail email, 
            [XmlElement("SendStartDate")] out DateTime sSendStartDate,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            authTicketUpdate = authTicket;
            // The start time is captured before the mail is built. The caller passes it back to
            // ClearMail so the clearing is tied to the moment this mail was built.
            sSendStartDate = DateTime.UtcNow;

            try
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create EMail
                SendMail sendMail = new SendMail(Repository, null);
                email = sendMail.CreateEMail(findUsersQueryResult);

            }
            catch (Exception ex)
            {
                s_pLog.Debug("GetMailToSendForUser: " + ex.Message, ex);
                email = null;
                return ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            return ServiceResultBuilder.CreateServiceResultPassed();
        }

        /// <summary>
        /// Löscht die gespeicherten als gelesen markierten 
        /// Benachrichtigungen des Nachrichtenobjekts des Benutzers
        /// </summary>
        /// <param name="authTicket"></param>
        /// <param name="findUsersQueryResult"></param>
        /// <param name="sSendStartDate"></param>
        /// <param name="authTicketUpdate"></param>
        /// <returns></returns>
        [WebMethod]
        public ServiceResult ClearMail(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("FindUsersQueryResult")] BusinessObjects.Queries.FindUsersQueryResult findUsersQueryResult, 
            [XmlElement("SendStartDate")] DateTime sSendStartDate, 
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            authTicketUpdate = authTicket;

            try
            {
                base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Clear all marked as read notifications:
                Repository.ExecuteTransaction(new RaltaDor.IceNet.Core.Database.Transactional
                    (delegate()
                    {
                        SendMail sendMail = new SendMail(Repository, null);
                        sendMail.ClearEMail(findUsersQueryResult, sSendStartDate);
                    }));

            }
            catch (Exception ex)
            {
                s_pLog.Debug("ClearMail: " + ex.Message, ex);
                return ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            return ServiceResultBuilder.CreateServiceResultPassed();
        }
    }
}
