using System;
using System.Linq;
using System.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components
{
    /// <summary>
    /// Helpers of the BatchHub pages: the selected tab (query parameter "tab") and the MIME type of an attachment.
    /// </summary>
    public static class PageUtils
    {
        /// <summary>
        /// The tab named by the request's "tab" parameter when it is one of the page's tabs, else the default tab.
        /// </summary>
        public static string GetSelectedTab(HttpRequest pRequest, string[] tabs, string defaultTab)
        {
            string tab = pRequest["tab"];
            return tab != null && tabs.Contains(tab) ? tab : defaultTab;
        }

        /// <summary>
        /// The URL of the request with the "tab" parameter set to the given tab.
        /// </summary>
        public static string GetTabUrl(HttpRequest pRequest, string tab)
        {
            return UrlUtils.GetUrlWithParam(pRequest, "tab", tab);
        }

        /// <summary>
        /// The MIME type of a file extension (with or without its dot); application/octet-stream when unknown.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            return MimeMapping.GetMimeMapping("file." + (extension ?? "").TrimStart('.'));
        }
    }
}
