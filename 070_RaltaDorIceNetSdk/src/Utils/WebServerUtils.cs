/*
 * Returns the web application's account name by forwarding the request to SdkGlobal.Impl.
 */
using System.Security.Principal;

namespace RaltaDor.IceNet.Sdk.Utils
{
    public static class WebServerUtils
    {
        public static string GetWebApplicationAccount()
        {
            return SdkGlobal.Impl.InvokeWebServerUtils_GetWebApplicationAccount();
        }
    }
}
