/*
 * Guards media downloads in the ASP.NET pipeline. On each AuthorizeRequest it lets the application
 * root through. For other URLs it takes the vault name and a file GUID from the path, then checks
 * an RSA signature and an expiry time carried in the t request value. Vault names resolve to
 * public keys through MediaConfig.Settings. A failed check goes through FailNotAuthorized, which
 * logs the detail and throws MediaVaultException; the catch turns that into a plain-text error
 * with the exception's status and ends the request. URLs that pass are cached, so repeats skip the
 * checks until the entry expires.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.MediaVault
{
    public class MediaAuthorizationModule : IHttpModule
    {
        /// <summary>
        /// One logger for all module instances; FailNotAuthorized writes failure details here at
        /// Info level.
        /// </summary>
        private static readonly ILogger Logger = LoggingUtils.GetLogger("ic.dm.mv");

        public void Init(HttpApplication pApplication)
        {
            Logger.DebugFormat("MediaVault Init");
            // ASP.NET calls Init for each HttpApplication it creates, so every application
            // instance subscribes its own handler.
            pApplication.AuthorizeRequest += application_AuthorizeRequest;
        }

        /// <summary>
        /// Nothing to release: the module keeps no state beyond the event subscription.
        /// </summary>
        public void Dispose()
        {
        }

        private void application_AuthorizeRequest(object sender, EventArgs e)
        {
            HttpContext aContext = ((HttpApplication)sender).Context;

            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("MediaVault AuthorizeRequest: {0}", aContext.Request.Url.AbsoluteUri);
                // The two hash codes tell module and application instances apart when reading
                // interleaved debug logs.
                Logger.DebugFormat("    Instance: {0}", GetHashCode());
                Logger.DebugFormat("    App Instance: {0}", aContext.ApplicationInstance.GetHashCode());
                Logger.DebugFormat("    Request Type: {0}", aContext.Request.RequestType);
                Logger.DebugFormat("    PhysicalApplicationPath: {0}", aContext.Request.PhysicalApplicationPath);
                Logger.DebugFormat("    PhysicalPath:            {0}", aContext.Request.PhysicalPath);
                foreach (string aHeaderKey in aContext.Request.Headers.AllKeys)
                {
                    String aHeaderValue = aContext.Request.Headers[aHeaderKey];
                    // Credentials in Authorization and Cookie headers are masked before logging;
                    // all other headers are logged as sent.
                    if (string.Equals(aHeaderKey, "Authorization", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(aHeaderKey, "Cookie", StringComparison.OrdinalIgnoreCase))
                    {
                        aHeaderValue = "***";
                    }
                    Logger.DebugFormat("    Header[{0}] = [{1}]", aHeaderKey, aHeaderValue);
                }
            }

            try
            {
                String aVaultName = null;

                //
                // check if its allready in ctx
                //
                String aCacheKey = "IceNet_MediaVaultAuthUrl_" + aContext.Request.Url.AbsoluteUri;
                // The key is the absolute URI including the query string, so a cached pass covers
                // only exactly the same URL with the same t value.
                if (aContext.Cache.Get(aCacheKey) != null)
                {
                    Logger.Debug("Found authorized URL in cache.");
                    return;
                }

                //
                // exclude default.aspx
                //
                if (string.Equals(aContext.Request.PhysicalPath + "\\", aContext.Request.PhysicalApplicationPath, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(aContext.Request.PhysicalPath, aContext.Request.PhysicalApplicationPath, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(aContext.Request.PhysicalPath, aContext.Request.PhysicalApplicationPath + "Default.aspx", StringComparison.OrdinalIgnoreCase))
                {
                    // The root is matched three ways: the physical path with or without a trailing
                    // backslash equals the application path, or it names the application's
                    // Default.aspx. These pass without any t value and are cached for ten hours.
                    Logger.DebugFormat("Accessing default URL. Authorization check passed.");
                    aContext.Cache.Insert(aCacheKey, "default", null, DateTime.UtcNow + TimeSpan.FromHours(10), System.Web.Caching.Cache.NoSlidingExpiration);
                    return;
                }

                //
                // parse url
                //
                String[] aUrlSegments = aContext.Request.Url.Segments;
                // Url.Segments keeps trailing slashes: /media/photos/ab/cd/<guid> gives "/",
                // "media/", "photos/", "ab/", "cd/", "<guid>". At least four segments are needed
                // so that Length - 4 is a valid index.
                if (aUrlSegments.Length < 4)
                {
                    // FailNotAuthorized always throws, so execution never continues past a failed
                    // check even without a return.
                    FailNotAuthorized(aContext, 400, "Bad request.", "Assertion failed: aSegments.Length < 4.");
                }

                aUrlSegments = aUrlSegments.Select(s => s.TrimEnd('/')).ToArray();

                String aFileId = aUrlSegments[aUrlSegments.Length - 1];
                // The vault is the fourth segment from the end: in the example, 6 - 4 = 2 selects
                // "photos" once its slash is trimmed. The two segments between vault and file are
                // not checked.
                aVaultName = aUrlSegments[aUrlSegments.Length - 4];

                Guid aGuid;
                // Format D requires the hyphenated 36-character form without braces; the file id
                // text as written also goes into the signed content.
                if (!Guid.TryParseExact(aFileId, "D", out aGuid))
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Assertion failed: Valid UUID format.");
                }

                //
                // get vault config
                //
                MediaConfig.VaultConfig aVault = MediaConfig.Settings.Vaults.Find(c => String.Equals(c.Name, aVaultName, StringComparison.OrdinalIgnoreCase));
                // List.Find returns the first vault whose name matches case-insensitively, so with
                // duplicate names only the first entry's key is used.
                if (aVault == null)
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Vault [Name,lowercase=" + aVaultName + "] configuration not found.");
                }

                //
                // get ticket
                //
                String aTicket = aContext.Request["t"];
                // Request["t"] searches the query string and also other collections such as form
                // fields and cookies, so the value need not come from the URL.
                if (aTicket == null)
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Ticket is missing.");
                }
                aTicket = aTicket.Trim();

                // The value is split at the first 's' into <seconds>s<hex signature>; for example
                // "3600sABCD" gives 3600 and "ABCD".
                Int32 aDelim = aTicket.IndexOf('s');
                if (aDelim < 0)
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Character 's' not found in ticket.");
                }

                Int32 aSeconds;
                // Only a leading sign is allowed, no spaces or group separators. The parsed
                // number, not the original text, is put into the signed content, so "+3600" and
                // "3600" verify against the same string.
                if (!Int32.TryParse(aTicket.Substring(0, aDelim), System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out aSeconds))
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Cannot parse ticket second ticks.");
                }

                String aSignatureHex = null;
                try
                {
                    aSignatureHex = aTicket.Substring(aDelim + 1);
                    // The hex text is decoded to bytes and re-encoded as Base64 for
                    // RsaVerifyDigitalSignature; any exception during conversion becomes a 400.
                    aSignatureHex = Convert.ToBase64String(CollectionUtils.ConvertFromHexString(aSignatureHex));
                }
                catch
                {
                    FailNotAuthorized(aContext, 400, "Bad request.", "Signature part of ticket is invalid.");
                }

                //
                // verify signature (SHA-256, as MediaVaultUtils signs the ticket)
                //
                Byte[] aSignedContent = System.Text.Encoding.ASCII.GetBytes(aVaultName + "#" + aFileId + "#" + aSeconds);
                // The signed content is the vault name, file id and seconds joined by '#' in
                // ASCII, e.g. photos#<guid>#3600. The vault name keeps its case from the URL, so
                // it must match the case that was signed.
                if (!SecurityUtils.RsaVerifyDigitalSignature(aVault.PublicKeyXml, SecurityUtils.RsaSigningHash.Sha256, aSignedContent, aSignatureHex))
                {
                    FailNotAuthorized(aContext, 403, "Permission denied.", "Ticket is not valid (verification result).");
                }

                // The number is an expiry instant in seconds after a fixed UTC epoch: 3600 means
                // one hour after it. Negative values land before the epoch and are therefore
                // already past.
                DateTime aTicketTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(aSeconds);

                // Only a time strictly later than the expiry instant fails; a request in that
                // exact instant still passes.
                if (DateTime.UtcNow > aTicketTime)
                {
                    FailNotAuthorized(aContext, 403, "Permission denied.", "Ticket is expired.");
                }

                // Only fully checked requests are cached; any failure throws before this line.
                // Only a ticket carried in the query string is part of the key, so only then is the URL cached.
                if (aContext.Request.QueryString["t"] != null)
                {
                    // The cached pass lasts two minutes whatever the expiry value is. A URL
                    // verified shortly before its expiry therefore keeps passing from the cache
                    // for up to two minutes after it.
                    aContext.Cache.Insert(aCacheKey, "authorized", null, DateTime.UtcNow + TimeSpan.FromMinutes(2), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
            catch (MediaVaultException mex)
            {
                // The expected failures from FailNotAuthorized have already been logged; only the
                // short public message and the status reach the client. TrySkipIisCustomErrors
                // keeps IIS from replacing this body with its own error page.
                aContext.Response.TrySkipIisCustomErrors = true;
                aContext.Response.StatusCode = mex.Status;
                aContext.Response.ContentType = "text/plain";
                aContext.Response.Charset = Encoding.UTF8.WebName;
                aContext.Response.ContentEncoding = Encoding.UTF8;
                aContext.Response.Write("HTTP " + mex.Status + " " + mex.Message + "\n\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write("See log for details.\n");
                // Response.End stops the pipeline here, so a rejected request gets no further
                // processing.
                aContext.Response.End();
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its stack and answered with a generic 500
                // that does not show its message.
                Logger.InfoFormat(ex, "Authorization failed: {0}", ex.Message);
                aContext.Response.TrySkipIisCustomErrors = true;
                aContext.Response.StatusCode = 500;
                aContext.Response.ContentType = "text/plain";
                aContext.Response.Charset = Encoding.UTF8.WebName;
                aContext.Response.ContentEncoding = Encoding.UTF8;
                aContext.Response.Write("HTTP 500 Server error\n\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write(("".PadRight(100, '-')) + "\n");
                aContext.Response.Write("See log for details.\n");
                aContext.Response.End();
            }
        }

        /// <summary>
        /// Logs the detailed reason, which may name the vault, then throws with the status and the
        /// client-facing message; callers depend on it never returning.
        /// </summary>
        private void FailNotAuthorized(HttpContext pContext, int pStatusCode, String pMessagePlain, String pMessagePlainLog)
        {
            Logger.InfoFormat("Authorization failed: {0}", pMessagePlainLog);

            throw new MediaVaultException(pStatusCode, pMessagePlain);
        }
    }
}
