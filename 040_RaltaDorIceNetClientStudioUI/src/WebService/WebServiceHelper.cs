/*
 * Reports a file as existing when the configured data service returns at least one content version
 * for its id, and absent on zero.
 */
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.UI.WebService
{
    public class WebServiceHelper
    {
        public static bool FileExists(string id)
        {
            WebProxy.ContentVersionInfo[] versions;
            ControlsConfig.Settings.DataService.FileGetContentVersions(id, out versions);
            if (versions.Length == 0)
                return false;
            return true;
        }
    }
}
