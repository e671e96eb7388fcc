/*
 * Serves an embedded HTML page with the configured firewall authentication cookie name written
 * into its ${FW_AUTH_COOKIE_NAME} placeholder. The handler keeps no per-request state, which lets
 * IsReusable return true.
 */
using System;
using System.Web;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Web.Integration
{
    public class FWAuthHandler : IHttpHandler
    {
        private static readonly ILogger log = LoggingUtils.GetLogger("ic.wb.fw");

        public bool IsReusable { get { return true; } }


        public void ProcessRequest(HttpContext pContext)
        {
            string strOut = ReflectionUtils.GetTextResource(GetType().Assembly, "RaltaDor.IceNet.Web.Integration.FwAuth.html");

            // Check values
            string authCookieName = XmlConfigBase<FirewallConfig>.Settings.AuthCookieName;
            // An empty or blank name is only logged, and the page is still served with that value
            // substituted.
            if(String.IsNullOrWhiteSpace(authCookieName))
            {
                log.Warn("Firewall configuration settings error: authentication cookie name is empty.");
            }

            // Set values
            strOut = strOut.Replace("${FW_AUTH_COOKIE_NAME}", authCookieName);

            // Output html
            pContext.Response.ContentType = "text/html";
            pContext.Response.Write(strOut);
        }
    }
}
