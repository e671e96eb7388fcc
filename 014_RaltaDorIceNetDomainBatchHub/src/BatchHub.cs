using System;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Service.DatabaseClient;
using RaltaDor.IceNet.Domain.BatchHub.Service.WebServiceClient;
using RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Domain.BatchHub
{
    /// <summary>
    ///   Provides an access to the BatchHub service.
    /// </summary>
    public class BatchHub : IDisposable
    {
        #region fields ------------------------------------------------------------------------------------------------

        IBatchHubService m_pService = null;
        bool m_disposed = false;

        #endregion

        #region construction & destruction-----------------------------------------------------------------------------

        /// <summary>
        /// Private so that instances are obtained through AccessService(). Mode is read once here;
        /// a later configuration change affects only connections created afterwards. Any mode other
        /// than the three handled throws.
        /// </summary>
        BatchHub() : base()
        {
            if (BatchHubConfig.Settings.Mode == BatchHubConfig.ServiceMode.LocalDatabase)
            {
                IDatabaseRepository pRepository = BatchHubRepositoryFactory.CreateRepository();
                m_pService = new LocalBatchHubServiceClient(pRepository, "BatchHub");
            }
            else if (BatchHubConfig.Settings.Mode == BatchHubConfig.ServiceMode.WebService)
            {
                BatchHubConfig.WebServiceConfig ws = BatchHubConfig.Settings.WebService;
                BatchHubServiceWebServiceClient wsc = new BatchHubServiceWebServiceClient(ws.Url);

                // Set web service authentication ticket.
                if (ws.AuthMode == BatchHubConfig.ServiceAuthenticationMode.Ticket)
                    wsc.AuthenticationTicket = TicketBasedWebService.CreateTicket("BatchHub", DateTime.UtcNow.AddHours(24), "");
                else if (ws.AuthMode == BatchHubConfig.ServiceAuthenticationMode.Aes)
                    wsc.AuthenticationTicket = TicketBasedWebService.CreateAesTicket("BatchHub", DateTime.UtcNow.AddHours(24), "", ws.AuthenticationKey);
                else if (ws.AuthMode == BatchHubConfig.ServiceAuthenticationMode.Hmac)
                    wsc.AuthenticationTicket = TicketBasedWebService.CreateHmacTicket("BatchHub", DateTime.UtcNow.AddHours(24), "", ws.AuthenticationKey);
                else if (ws.AuthMode == BatchHubConfig.ServiceAuthenticationMode.SslClientCert)
                {
                    // The ticket holds a fixed marker here; authentication relies on the client
                    // certificates added below, so the marker alone proves nothing.
                    wsc.AuthenticationTicket = "<sslClientCert>";
                    wsc.Proxy.ClientCertificates.AddRange(ws.SslClientCertificates.ToArray());
                }
                else if (ws.AuthMode == BatchHubConfig.ServiceAuthenticationMode.IntegratedAuth)
                    wsc.AuthenticationTicket = "<integratedAuth>";
                else
                    throw new ApplicationException("BatchHub.BatchHub(): Invalid Web Service authentication mode.");

                m_pService = wsc;
            }
            else if (BatchHubConfig.Settings.Mode == BatchHubConfig.ServiceMode.RestService)
            {
                // REST mode reads the same WebService settings section as SOAP mode, so both share
                // Url, AuthMode and key.
                BatchHubConfig.WebServiceConfig rs = BatchHubConfig.Settings.WebService;
                BatchHubServiceRestServiceClient rsc = new BatchHubServiceRestServiceClient(rs.Url);

                // Set web service authentication ticket.
                if (rs.AuthMode == BatchHubConfig.ServiceAuthenticationMode.Hmac)
                    rsc.AuthenticationTicket = CreateHmacTicket("BatchHub", DateTime.UtcNow.AddHours(24), "", rs.AuthenticationKey);
                else if (rs.AuthMode == BatchHubConfig.ServiceAuthenticationMode.SslClientCert)
                {
                    rsc.AuthenticationTicket = "<sslClientCert>";
                    rsc.Proxy.ClientCertificates.AddRange(rs.SslClientCertificates.ToArray());
                }
                else if (rs.AuthMode == BatchHubConfig.ServiceAuthenticationMode.IntegratedAuth)
                    rsc.AuthenticationTicket = "<integratedAuth>";
                else
                    throw new ApplicationException("BatchHub.BatchHub(): Invalid Web Service authentication mode.");

                m_pService = rsc;
            }
            else
                throw new ApplicationException("Invalid ServiceMode.");
        }
        #endregion

        #region IDisposable Members -----------------------------------------------------------------------------------

        /// <summary>
        ///   Closes and releases all allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, but suppressing it keeps a derived class with one
            // from running cleanup twice.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        ///   Performs actual cleanup logic. Called by Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops.
            if (m_disposed)
                return;

            // user called to cleanup managed and unmanaged resources
            if (disposing)
            {
                // Only the reference is dropped; the client object itself is not disposed here,
                // and Service returns null afterwards.
                m_pService = null;
            }

            // object is initialized or cleaned
            m_disposed = true;
        }
        #endregion

        #region public static methods ---------------------------------------------------------------------------------

        /// <summary>
        /// Creates a new connection to the BatchHub service.
        /// </summary>
        /// <returns>Returns a new connection to the BatchHub service.</returns>
        public static BatchHub AccessService()
        {
            return new BatchHub();
        }

        /// <summary>
        ///   Gets BatchHub service instance.
        /// </summary>
        public IBatchHubService Service
        {
            get { return m_pService; }
        }

        #endregion
        #region public static methods ---------------------------------------------------------------------------------

        /// <summary>
        /// Creates new AES authentication ticket that can be passed to the BatchHub service
        /// over XMl-RPC or SOAP protocols.
        /// </summary>
        /// <param name="userName">User name where to create AES authentication ticket for.</param>
        /// <param name="expirationTime">Created ticket expiration time in UTC.</param>
        /// <param name="data">Data to include in the ticket.</param>
        /// <param name="aesKey">AES key used to encrypt ticket.</param>
        /// <returns>Returns AES authentication ticket.</returns>
        public static string CreateAesTicket(string userName, DateTime expirationTime, string data, byte[] aesKey)
        {
            // The IsDebugEnabled check avoids serializing the expiration time when debug logging
            // is off.
            if (s_pLog.IsDebugEnabled)
                s_pLog.DebugFormat("Creating AES authentication ticket. User: [{0}], ticket expiration: [UTC={1}].", userName, DateTimeUtils.SerializeUtc(expirationTime));

            // Construct clear ticket string.
            byte[] clearTicket = Encoding.Unicode.GetBytes(userName + "|" + DateTimeUtils.SerializeUtc(expirationTime) + "|" + data);

            // Encrypt ticket.
            return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(SecurityUtils.AesSign(aesKey, clearTicket));
        }
        /// <summary>
        /// Creates new HMAC login ticket that can be passed to the web service over XML-RPC or SOAP protocols.
        /// </summary>
        /// <param name="userName">User name where to create ticket for.</param>
        /// <param name="expirationTime">Expiration time in UTC.</param>
        /// <param name="data">Data to include in the ticket.</param>
        /// <param name="hmacKey">HMAC key used to encrypt ticket.</param>
        /// <returns>Returns HMAC login ticket.</returns>
        public static string CreateHmacTicket(string userName, DateTime expirationTime, string data, byte[] hmacKey)
        {
            if (s_pLog.IsDebugEnabled)
                s_pLog.DebugFormat("Creating HMAC authentication ticket. User: [{0}], ticket expiration: [UTC={1}].", userName, DateTimeUtils.SerializeUtc(expirationTime));

            // User name, serialized expiration and data are passed as separate parts, leaving
            // their combination to HmacEncryptAndSign.
            return SecurityUtils.HmacEncryptAndSign(hmacKey, new string[] { userName, DateTimeUtils.SerializeUtc(expirationTime), data });
        }


        #endregion

        /// <summary>
        /// Static readonly fields initialize before any static method runs, so the ticket methods
        /// can use the logger even though it is declared last.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt");
    }
}
