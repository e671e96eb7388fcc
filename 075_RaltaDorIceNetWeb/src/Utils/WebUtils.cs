using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Web;
using System.Threading;
using System.Globalization;

namespace RaltaDor.IceNet.Web.Utils {
    /// <summary>
    /// Some utility methods regarding Web development.
    /// </summary>
    public static class WebUtils {
        /// <summary>
        /// Sets the current thread culture to the first supported culture mentioned in
        /// the "Accept-Language:" header in an HTTP request.
        /// </summary>
        /// <param name="request">The current HTTP request.</param>
        /// <returns><code>true</code> if at least one valid culture could be extracted, <code>false</code> otherwise.</returns>
        public static bool TrySetThreadCultureByRequestedUserLanguage(HttpRequest request) {
            // A null request is rejected before UserLanguages is touched.
            ExceptionUtils.CheckParamNotNull("request", request);

            bool foundSupported = false;
            // UserLanguages is null when the request has no Accept-Language header.
            if (request.UserLanguages != null && request.UserLanguages.Length > 0) {
                try {
                    // Accept-Language:  "en, en-us;q=0.9, pt-br;q=0.8"

                    // use the first requested language for the current thread
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(request.UserLanguages[0]);

                    // Set only after both cultures are assigned, so an exception leaves it false.
                    foundSupported = true;
                }
                catch (Exception) {
                    // an unknown culture is not logged, the invariant culture is used below
                }
            }

            // we cannot try to set requested culture - so we have to initialize
            if (!foundSupported) {
                // The invariant culture is set explicitly so a thread reused from the pool does
                // not keep a previous request's culture.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }

            return foundSupported;
        }

        /// <summary>
        /// Sets a thread's culture to <see cref="CultureInfo.InvariantCulture">invariant culture</see>.
        /// </summary>
        public static void SetThreadCultureToInvariant() {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Returns an Content-Disposition header value for an HTTP response, e.g. to set the file name of a file to download.
        /// </summary>
        /// <param name="dispositionType">Disposition type (may be <code>null</code> to omit this part in resulting value).</param>
        /// <param name="fileName">The file name (must not contain path characters, otherwise potential dangerous paths could be passed to user agent files to download to).</param>
        /// <returns>The Content-Disposition header value or <code>null</code> if no disposition type and no file name could be extracted.</returns>
        [Obsolete("Use HttpUtils instead.")]
        public static String GetContentDispositionHeaderValue(String dispositionType, String fileName) {
            return HttpUtils.GetContentDispositionHeaderValue(dispositionType, fileName);
        }

        /// <summary>
        /// Returns an Content-Disposition header value (attachment or inline) for an HTTP response, e.g. to set the file name of a file to download.
        /// </summary>
        /// <param name="isAttachment">if <code>true</code>, then to send an <code>attachment</code> header, if <code>false</code> then send an <code>inline</code> header.</param>
        /// <param name="fileName">The file name (must not contain path characters, otherwise potential dangerous paths could be passed to user agent files to download to).</param>
        /// <returns>The Content-Disposition header value or <code>null</code> if no disposition type and no file name could be extracted.</returns>
        [Obsolete("Use HttpUtils instead.")]
        public static String GetContentDispositionHeaderValue(bool isAttachment, String fileName) {
            return HttpUtils.GetContentDispositionHeaderValue(isAttachment, fileName);
        }

        /// <summary>
        /// Returns an MIME type as string for an HTTP response, e.g. to set the file name of a file to download.
        /// </summary>
        /// <param name="fileName">The file name to extract MIME type from.</param>
        /// <returns>The MIME type as string value.</returns>
        public static String GetMimeType(String fileName) {
            // Unknown extensions map to a generic binary type rather than null.
            return MimeMapping.GetMimeMapping(fileName);
        }

        /// <summary>
        /// Encodes invalid <code>mimeType</code> characters and makes it suitable for HTTP response.
        /// </summary>
        /// <param name="mimeType">The MIME type.</param>
        /// <returns>A valid as string value.</returns>
        [Obsolete("Use HttpUtils instead.")]
        public static String GetSafeMimeTypeValue(String mimeType) {
            return HttpUtils.GetSafeMimeTypeValue(mimeType);
        }
    }
}
