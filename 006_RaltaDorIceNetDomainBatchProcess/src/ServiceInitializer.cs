/*
 * Registers, once, a handler on BatchProcessingService.RequestServiceImpl that supplies the
 * service object on each request. Each time, the handler reads the configured queue type:
 * WebService yields a client at the configured URL carrying a fresh forms-authentication ticket,
 * and any other value yields a database client.
 */
using RaltaDor.IceNet.Domain.BatchProcessing.Service;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.DatabaseClient;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient;
using RaltaDor.IceNet.Sdk.Implementation;
using System.Web.Security;

namespace RaltaDor.IceNet.Domain.BatchProcessing
{
    internal static class ServiceInitializer
    {
        internal static bool s_isInitialized = false;

        internal static void Initialize()
        {
            if (s_isInitialized == true) return;

            // Set before subscribing, so repeated Initialize calls add no second handler.
            s_isInitialized = true;

            BatchProcessingService.RequestServiceImpl += (s2, e2) =>
            {
                if (XmlConfigBase<BatchProcessingConfig>.Settings.QueueType == BatchProcessingConfig.QueueTypeConfig.WebService)
                {
                    BatchProcessingServiceWebServiceClient client = new BatchProcessingServiceWebServiceClient(XmlConfigBase<BatchProcessingConfig>.Settings.WebServiceUrl);
                    // A non-persistent ticket for the name Administrator, lasting 1440 minutes,
                    // which is one day.
                    FormsAuthenticationTicket ft = new FormsAuthenticationTicket("Administrator", false, 1440);
                    string ticket = FormsAuthentication.Encrypt(ft);
                    client.AuthenticationTicket = ticket;

                    e2.Service = client;
                }
                else
                {
                    // database service
                    e2.Service = new BatchProcessingServiceDatabaseClient();
                }
            };
        }
    }
}
