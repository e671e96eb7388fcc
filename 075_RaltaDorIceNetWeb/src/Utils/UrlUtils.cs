using System;
using System.Web;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Utils {
    /// <summary>
    /// Some utility methods for building and inspecting URLs.
    /// </summary>
    public static class UrlUtils {
        /// <summary>
        /// Gets the URL with specified query parameter.
        ///
        /// This includes "full path queries" like "http://...?a+b" and URL fragments
        /// like "http://...#foo.
        /// </summary>
        /// <param name="pRequest">the request.</param>
        /// <param name="name">the name of the query parameter to set or unset, may be <code>null</code> for a nameless param.</param>
        /// <param name="value">the param's new value or <code>null</code> to unset it.</param>
        /// <returns>The new URL.</returns>
        public static string GetUrlWithParam(HttpRequest pRequest, string name, string value) {
            // RawUrl keeps the path and query as the client sent them, so existing encoding is
            // preserved.
            return GetUrlWithParam(pRequest.RawUrl, name, value);
        }

        /// <summary>
        /// Gets the URL of the request without the specified query parameter.
        /// </summary>
        public static string GetUrlWithParam(HttpRequest pRequest, string name) {
            return GetUrlWithParam(pRequest, name, null);
        }

        /// <summary>
        /// Gets the URL with specified query parameter or unsets it.
        ///
        /// This includes "full path queries" like "http://...?a+b" and URL fragments
        /// like "http://...#foo.
        /// </summary>
        /// <param name="url">The URL to change, e.g. <code>http://...?param=value</code>.</param>
        /// <param name="name">the name of the query parameter to set or unset, may be <code>null</code> for a nameless param.</param>
        /// <param name="value">the param's new value or <code>null</code> to unset it.</param>
        /// <returns>The new URL.</returns>
        public static string GetUrlWithParam(string url, string name, string value) {
            // extract fragment from url
            string fragment = "";
            // The fragment is cut off first, since a '?' inside a fragment must not be taken for
            // the query start.
            int fragmentIndex = url.IndexOf("#");
            if (fragmentIndex >= 0) {
                fragment = url.Substring(fragmentIndex);
                url = url.Substring(0, fragmentIndex);
            }

            // extract query parameters
            string query = "";
            // Everything after the first '?' is treated as the query; empty segments from "&&" are
            // dropped by the split below.
            int queryIndex = url.IndexOf("?");
            if (queryIndex >= 0) {
                query = url.Substring(queryIndex + 1);
                url = url.Substring(0, queryIndex);
            }

            // set/unset parameter
            string[] queryParts = query.Split(
                new char[] { '&' },
                StringSplitOptions.RemoveEmptyEntries
                );
            bool replaced = false;
            for (int i = 0; i < queryParts.Length; i++) {
                // Parts with a '=' are named parameters; parts without one are nameless and only
                // match a null or empty name.
                int sep = queryParts[i].IndexOf("=");
                if (sep >= 0) {
                    String partName = HttpUtility.UrlDecode(queryParts[i].Substring(0, sep));
                    // Names are compared case-insensitively after decoding, so "Page=1" and
                    // "page=2" both match "page"; every match is changed, not only the first.
                    if (string.Equals(name, partName, StringComparison.OrdinalIgnoreCase)) {
                        if (!string.IsNullOrEmpty(value)) {
                            // The name is written unencoded here, unlike the append below, so a
                            // name needing encoding is stored raw when replaced.
                            queryParts[i] = name + "=" + HttpUtility.UrlEncode(value);
                        }
                        else {
                            // Null marks the part for removal; the filter below skips it when the
                            // query is rebuilt.
                            queryParts[i] = null;
                        }
                        replaced = true;
                    }
                } else if (string.IsNullOrEmpty(name)) {
                    // Every nameless part is overwritten with the value; a null value yields an
                    // empty part, which Join keeps.
                    queryParts[i] = HttpUtility.UrlEncode(value);
                    replaced = true;
                }
            }

            // rebuild query string
            query = string.Join("&", System.Linq.Enumerable.Where(queryParts, part => part != null));
            // A new parameter is appended only when nothing matched and there is a value, so
            // unsetting a missing parameter leaves the URL unchanged.
            if (!replaced && !string.IsNullOrEmpty(value)) {
                if (!string.IsNullOrEmpty(query)) {
                    query += "&";
                }

                query += (!string.IsNullOrEmpty(name) ? HttpUtility.UrlEncode(name) + "=" : "") +
                    HttpUtility.UrlEncode(value);
            }

            // An empty query drops the '?' entirely, so "page.aspx?a=1" with "a" unset becomes
            // "page.aspx".
            if (!string.IsNullOrEmpty(query)) {
                url = url + "?" + query;
            }

            // append fragment
            url += fragment;
            return url;
        }

        /// <summary>
        /// This method resolves "~" client paths to absolute paths.
        ///
        /// In an ASP.NET project the "~/" characters specify the root of the current application,
        /// e.g. if the current application is at "http://foo.domain.org/bar/baz" then all URLs in the
        /// project are relative to "http://foo.domain.org/bar/baz"). To get an absolute URL,
        /// use the <see cref="System.Web.VirtualPathUtility.ToAbsolute(string)">ToAbsolute</see> method.
        /// </summary>
        /// <param name="relativeUrl">relative URL</param>
        /// <returns>
        /// an absolute URL, e.g. "/bar/baz/relative.aspx"
        /// </returns>
        /// <exception cref="ArgumentException">if <code>null</code> was passed.</exception>
        public static string ResolveClientUrl(string relativeUrl) {
            if (relativeUrl == null) {
                throw new ArgumentNullException("relativeUrl");
            }

            // Only a leading "~/" is resolved; "~" alone or other paths come back unchanged, e.g.
            // "~/x.aspx" under "/bar/baz" gives "/bar/baz/x.aspx".
            return relativeUrl.StartsWith("~/")
                ? VirtualPathUtility.ToAbsolute("~/") + relativeUrl.Substring(2)
                : relativeUrl;
        }

        /// <summary>
        /// Gets the value for the specified HTTP request parameter.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="name">The name of the parameter to get.</param>
        /// <returns>The value for the specified HTTP request parameter if the URL has it, else <code>null</code>.</returns>
        public static string GetParamValue(string url, string name) {
            int fragmentInd = url.IndexOf("#");
            // A '#' at position 0 is not treated as a fragment, so such a string is scanned whole.
            if (fragmentInd > 0) {    // hier auch >0, weil erstes Zeichen nie der Anker sein darf.
                url = url.Substring(0, fragmentInd);
            }

            if (url.IndexOf("?") > -1) {
                // Values are returned still URL encoded and names are compared undecoded, unlike
                // GetUrlWithParam.
                string[] parameters = url.Substring(url.IndexOf("?") + 1).Split(new char[] { '&' });
                foreach (string stype in parameters) {
                    if (stype.IndexOf("=") > -1) {
                        string sname = stype.Substring(0, stype.IndexOf("="));
                        string svalue = stype.Substring(stype.IndexOf("=") + 1);
                        // The first match wins, case-insensitively; parameters without '=' are
                        // never matched.
                        if (string.Equals(sname, name, StringComparison.OrdinalIgnoreCase)) {
                            return svalue;
                        }
                    }
                }
            }

            // Null means the parameter is absent; a present but empty parameter such as "a="
            // returns an empty string.
            return null;
        }

        /// <summary>
        /// Gets the URL with the specified anchor via URL fragment identifier.
        /// </summary>
        /// <param name="pRequest">The request.</param>
        /// <param name="anchor">The anchor.</param>
        /// <returns>The new URL.</returns>
        public static string GetUrlWithAnchor(HttpRequest pRequest, string anchor) {
            return GetUrlWithAnchor(pRequest.RawUrl, anchor);
        }

        /// <summary>
        /// Gets the URL with the specified anchor via URL fragment identifier.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="anchor">The anchor.</param>
        /// <returns>The URL with the specified anchor via URL fragment identifier.</returns>
        public static string GetUrlWithAnchor(string url, string anchor) {
            int fragmentInd = url.IndexOf("#");
            // Any existing fragment is replaced, so a URL holds at most one '#'.
            if (fragmentInd > 0) {
                url = url.Substring(0, fragmentInd);
            }

            return url + "#" + anchor;
        }

        /// <summary>
        /// Determines whether ('?foo' parameters) contains the specified texual URL parameter value.
        /// </summary>
        /// <see cref="RaltaDor.IceNet.Web.IceNetHttpHandler"/>
        /// <param name="pRequest">The request.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        ///     <code>true</code> if the specified value contains value; otherwise, <code>false</code>.
        /// </returns>
        public static bool ContainsNamelessUrlParameterValue(HttpRequest pRequest, string value) {
            for (int i = 0; i < pRequest.QueryString.Count; i++) {
                // ASP.NET stores a parameter without '=' under a null key with the text as value,
                // so "?refreshconfig" matches "refreshconfig" here; the comparison is
                // case-sensitive.
                if (string.Equals(pRequest.QueryString[i], value, StringComparison.Ordinal) &&
                    pRequest.QueryString.GetKey(i) == null
                        ) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the full application path from the current HTTP request.
        ///
        /// All user URLs must explicitly contain this path, as IE has trouble interpreting ~ in addresses.
        /// </summary>
        /// <param name="pRequest">The current http request.</param>
        /// <returns>the full application path.</returns>
        public static string GetFullApplicationPath(HttpRequest pRequest) {
            string sProtocol = pRequest.Url.GetLeftPart(UriPartial.Authority);
            string sApplicationPath = pRequest.ApplicationPath;
            // The root application path is "/", so trimming avoids a trailing slash and the result
            // joins cleanly with paths starting with '/'.
            sApplicationPath = sApplicationPath.TrimEnd(new char[] { '/' });
            return sProtocol + sApplicationPath;
        }
    }
}
