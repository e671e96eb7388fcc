using System.Web.Http;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    /// <summary>
    /// Web API 2 of the service site: the attribute routes of the BatchHub REST API (061), web-hosted beside the SOAP
    /// service.
    /// </summary>
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
        }
    }
}
