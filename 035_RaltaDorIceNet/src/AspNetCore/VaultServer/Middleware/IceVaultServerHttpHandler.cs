/*
 * Serves a file store over HTTP as ASP.NET Core middleware. Invoke reads a command, a vault name,
 * a content id and a base64 ticket from the query string. It checks their format, verifies the
 * ticket's fields and RSA signature, then creates, appends to, reads, sizes, lists or deletes
 * files under the vault's configured base path. Uploads can also be staged in a ".crt" temporary
 * file across create-start, create-continue and create-complete calls, then renamed into place.
 * When read, readpart or getsize find no local file, the vault's replication sources are asked in
 * turn through the nested client; a full read also keeps what it streams as a new local copy. Most
 * failures reach ProcessError, which logs them and writes an XML error document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Primitives;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.AspNetCore.Utils;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware
{
    /// <summary>
    /// Keeps no per-instance state. Configuration is read through VaultServerConfig.Settings on
    /// every request. The next delegate is never stored, so every request that reaches Invoke is
    /// answered here and never passed further down the pipeline.
    /// </summary>
    public class IceVaultServerHttpHandler
    {
        // ====================================================================================================
        // Member variables and constants
        // ====================================================================================================
        #region Member variables and constants
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.dm.vs");

        /// <summary>
        /// The complete set of accepted command values. CheckParameters rejects any other value
        /// before authorization runs. Invoke has one branch for each entry, and CheckAuthorization
        /// maps each entry to a permission letter, so a new command has to be added in all three
        /// places.
        /// </summary>
        private static readonly string[] s_aCommands = new string[]
        {
            "create",
            "create-start",
            "create-continue",
            "create-complete",
            "create-cancel",
            "append",
            "delete",
            "read",
            "readpart",
            "getsize",
            "list"
        };

        /// <summary>
        /// Talks to one replication source on behalf of one local vault. Request URLs are built
        /// from the source's BaseUrl, the HTTP client comes from HttpClientPool keyed by vault name
        /// and source, and protocol failures are raised as VaultProtocolException. A new instance
        /// is created for every source tried and for every replicated transfer.
        /// </summary>
        private class VaultReplicationClient
        {
            /// <summary>
            /// Sent to the remote side as the vault parameter, and also used to look up this
            /// server's own location for the anti-cycle header and to label exception messages.
            /// </summary>
            private string m_vaultName;
            private VaultServerConfig.ReplicationSource m_pSource;

            public VaultReplicationClient(string vaultName, VaultServerConfig.ReplicationSource pSource)
            {
                // Init
                m_vaultName = vaultName;
                m_pSource = pSource;
            }

            /// <summary>
            /// Determines the size of the requested file content.
            /// </summary>
            /// <param name="contentUuid">The file content UUID.</param>
            /// <param name="ticket">The sharing ticket required for accessing the contents to be read.</param>
            /// <returns>The size of the requested file content.</returns>
            /// <exception cref="RaltaDor.IceNet.Core.Database.VaultProtocolException">Communication with the external vault service has failed.</exception>
            public async Task<long> GetFileContentSize(HttpContext currentContext, string contentUuid, string ticket)
            {
                // Check arguments
                RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
                RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.CheckParamNotNull("ticket", ticket, true);

                // Components
                IceVaultServerHttpHandler.s_pLog.DebugFormat("VaultReplicationClient.GetFileContentSize: [Vault={0}] [UUID={1}]", m_vaultName, contentUuid);

                // Variables
                long size = -1;

                // Url build
                string url = m_pSource.BaseUrl +
                    "?command=getsize" +
                    "&vault=" + m_vaultName +
                    "&id=" + contentUuid +
                    "&ticket=" + WebUtility.UrlEncode(ticket);

                // Http request
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    // Must run before the request is sent. It forwards the chain of locations this
                    // lookup has already passed through, plus our own, so two vaults that list
                    // each other as sources fail with a protocol exception instead of calling each
                    // other without end.
                    CheckAndUpdateAntiCycleHeader(currentContext.Request.Headers, request.Headers);
                    // The delegate runs only after ProcessRequest has seen status 200 and an
                    // ice_status header of "ok". Otherwise ProcessRequest throws, so a returned
                    // size is always a parsed header value and never the -1 initial value.
                    await ProcessRequest(request, "getsize", 200, async delegate (HttpResponseMessage response)
                    {
                        // A missing ice_size header becomes a VaultProtocolException through
                        // GetRequiredHeader. A non-numeric value throws a FormatException from
                        // Int64.Parse instead. The ReplicationFindSource methods catch both kinds
                        // alike and move on to the next source.
                        size = Int64.Parse(GetRequiredHeader(response, "getsize", "ice_size"), CultureInfo.InvariantCulture);
                        // The body does only synchronous work; awaiting a completed task keeps the
                        // lambda async so it matches the ResponseAction signature.
                        await Task.CompletedTask;
                    });
                }

                // Return
                return size;
            }

            /// <summary>
            /// Reads the incoming ice_replocs header as a CSV row and appends this vault's
            /// configured location. For example, incoming "A,B" with local location "C" produces
            /// "A,B,C" on the outgoing request, while a local location of "B" throws because the
            /// request has already passed through here.
            /// </summary>
            private void CheckAndUpdateAntiCycleHeader(IHeaderDictionary contextHeaders, HttpRequestHeaders requestHeaders)
            {
                // Variables
                string s_Repl = "";
                StringValues s_ReplValues;
                // A request without the header, such as one from an end client, starts the chain
                // with just this server's location.
                if (contextHeaders.TryGetValue("ice_replocs", out s_ReplValues))
                    s_Repl = s_ReplValues;
                // The list is built from the CSV split so the local location can be appended and
                // the whole row written back with CsvWriter.
                List<string> s_ReplList = new List<string>(RaltaDor.IceNet.CoreImpl.Base.CsvReader.Split(s_Repl));
                // The indexer lookup relies on CheckParameters having confirmed earlier that the
                // vault name exists in configuration.
                string currentLocation = VaultServerConfig.Settings.Vaults[m_vaultName].Location;

                // Check cycle
                if (s_ReplList.Contains(currentLocation))
                    ThrowVaultProtocolException("getsize", "Replication cycle on location [" + currentLocation + "].");
                else s_ReplList.Add(currentLocation);

                // Add header
                requestHeaders.Add("ice_replocs", RaltaDor.IceNet.CoreImpl.Base.CsvWriter.ToCsvRow(s_ReplList.ToArray()));
            }

            /// <summary>
            /// Processes an external vault request.
            /// </summary>
            /// <param name="request">The request.</param>
            /// <param name="command">The command name.</param>
            /// <param name="expectedStatus">The expected status.</param>
            /// <param name="dResponseAction">The response action.</param>
            /// <exception cref="RaltaDor.IceNet.Core.Database.VaultProtocolException">Communication with the external vault service has failed.</exception>
            public async Task ProcessRequest(HttpRequestMessage request, string command, int expectedStatus, ResponseAction dResponseAction)
            {
                // Send failures such as refused connections surface as HttpRequestException and
                // are rewrapped by the catch below. Exceptions raised by the status checks or by
                // the response action leave this method unchanged unless they are
                // HttpRequestException.
                try
                {
                    // Send request
                    using (var response = await HttpClientPool.GetHttpClient(m_vaultName, m_pSource).SendAsync(request).ConfigureAwait(false))
                    {
                        // Check status
                        if (response.StatusCode != (HttpStatusCode)expectedStatus)
                        {
                            // Add details
                            var details = await TryGetMessageDetailsFromResponse(response).ConfigureAwait(false);
                            // Item1 reports whether the remote body was an iceVaultError document.
                            // When it was, the remote message goes into the exception text and the
                            // remote details go into the exception's details.
                            if (details.Item1)
                                ThrowVaultProtocolException(command, "Received status code [" + (int)response.StatusCode + "], expected [" + expectedStatus + "]: " + details.Item2, details.Item3);
                            else ThrowVaultProtocolException(command, "Received status code [" + (int)response.StatusCode + "], expected [" + expectedStatus + "]. Unable to retrieve further details.");
                        }

                        // Check status header value
                        string s_Status = "";
                        IEnumerable<string> s_HeaderValue;
                        // Only the first value of ice_status is examined. A missing header leaves
                        // the empty string, which fails the "ok" test below, so a 200 reply from a
                        // server that does not set this header is still rejected.
                        if (response.Headers.TryGetValues("ice_status", out s_HeaderValue))
                            s_Status = s_HeaderValue.First();
                        // The response action runs inside the using block, so the response is
                        // disposed only after the awaited action has finished with its content
                        // stream.
                        if (s_Status != "ok")
                        {
                            // The body is read a second time here only in this error branch. On
                            // success the action is the sole reader of the content.
                            var details = await TryGetMessageDetailsFromResponse(response).ConfigureAwait(false);
                            if (details.Item1)
                                ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]: " + details.Item2, details.Item3);
                            else ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]. Unable to retrieve further details.");
                        }

                        // Process response action
                        await dResponseAction(response).ConfigureAwait(false);
                    }
                }
                catch (HttpRequestException pExc)
                {
                    // Wraps the transport failure together with its full message chain, so callers
                    // only have to handle VaultProtocolException for communication errors.
                    ThrowVaultProtocolException(command, "A HttpRequestException (communication failure) occured: " + RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.GetCompleteMessage(pExc), pExc);
                }
            }

            /// <summary>
            /// Returns the first value of a named response header. When the header is absent,
            /// ThrowVaultProtocolException throws, so the empty initial value is never returned to
            /// a caller.
            /// </summary>
            private string GetRequiredHeader(HttpResponseMessage response, string command, string name)
            {
                // Variables
                string retVal = "";
                IEnumerable<string> s_HeaderValue;

                // Check status header value
                if (response.Headers.TryGetValues(name, out s_HeaderValue))
                    retVal = s_HeaderValue.First();
                else ThrowVaultProtocolException(command, "Required response header [" + name + "] value not found.");

                // Return
                return retVal;
            }

            /// <summary>
            /// Parses an error body in the same iceVaultError/message and iceVaultError/details
            /// shape that CreateResponseXml writes. If either node is missing, SelectSingleNode
            /// returns null and InnerText throws. That exception, like a non-XML body, is caught
            /// and turned into a false result with explanatory text, so this method itself never
            /// throws.
            /// </summary>
            private async Task<Tuple<bool, string, string>> TryGetMessageDetailsFromResponse(HttpResponseMessage response)
            {
                string message = "";
                string details = "";
                bool success = false;

                try
                {
                    using (var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        var xml = RaltaDor.IceNet.Sdk.Utils.XmlUtils.LoadSafeDocument(responseStream);
                        var messageNode = xml.SelectSingleNode("iceVaultError/message");
                        var detailsNode = xml.SelectSingleNode("iceVaultError/details");
                        message = messageNode.InnerText;
                        details = detailsNode.InnerText;
                        success = true;
                    }
                }
                catch (Exception excp)
                {
                    // The texts built here are not placed in the exception, because the callers
                    // check Item1 and use their own "Unable to retrieve further details" message
                    // instead.
                    message = "Unable to retrieve error message: " + excp.Message;
                    details = "Unable to retrieve error details: " + excp.Message;
                }

                // Item1 is true only when both nodes were found and read; Item2 holds the message
                // and Item3 the details.
                return new Tuple<bool, string, string>(success, message, details);
            }

            /// <summary>
            /// The three shorter overloads only fill in an empty details string or a null inner
            /// exception, then forward to the four-argument form.
            /// </summary>
            private void ThrowVaultProtocolException(string command, string message)
            {
                ThrowVaultProtocolException(command, message, "", null);
            }
            private void ThrowVaultProtocolException(string command, string message, string details)
            {
                ThrowVaultProtocolException(command, message, details, null);
            }
            private void ThrowVaultProtocolException(string command, string message, Exception innerException)
            {
                ThrowVaultProtocolException(command, message, "", innerException);
            }
            /// <summary>
            /// Never returns normally. Callers may rely on code after a call not running, which is
            /// why GetRequiredHeader can return its variable unconditionally.
            /// </summary>
            private void ThrowVaultProtocolException(string command, string message, string details, Exception innerException)
            {
                // For vault "docs", command "getsize" and message "X" this produces
                // "IceNetVaultProtocol [Vault=docs] error processing [getsize] command: X". Invoke
                // then prefixes it with "Replication client error:" when it reaches the client.
                string exMessage = string.Format("IceNetVaultProtocol [Vault={0}] error processing [{1}] command: {2}", m_vaultName, command, message);
                // Logged at error level every time, while the details and the inner exception
                // below appear only with debug logging enabled.
                IceVaultServerHttpHandler.s_pLog.ErrorFormat(exMessage);
                IceVaultServerHttpHandler.s_pLog.DebugFormat("--- Error details: {0}", details);
                if (innerException != null)
                {
                    IceVaultServerHttpHandler.s_pLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);
                }

                // Carries the vault name and the remote details on the exception so callers can
                // report them without parsing the message.
                throw new RaltaDor.IceNet.Core.Database.VaultProtocolException(m_vaultName, exMessage, details, innerException);
            }

            /// <summary>
            /// Invoked when an external vault returns a response.
            /// </summary>
            /// <param name="dResponse">The response.</param>
            public delegate Task ResponseAction(HttpResponseMessage response);
        }
        /// <summary>
        /// Pairs a fully built remote read or readpart URL with the source it targets.
        /// ReplicationRead and ReplicationReadpart need that source to know whether its stream is
        /// gzip and to pick the pooled HTTP client.
        /// </summary>
        private class UrlInfo
        {
            /// <summary>
            /// Already contains command, vault, id, the URL-encoded ticket and, for compressed
            /// sources, zip=true.
            /// </summary>
            public string Url;
            public VaultServerConfig.ReplicationSource Source;
        }
        #endregion
        // ====================================================================================================
        // Constructor(s)
        // ====================================================================================================
        #region Constructor(s)
        public IceVaultServerHttpHandler(RequestDelegate next)
        {
            // No initialization needed.
        }
        #endregion
        // ====================================================================================================
        // Method(s)
        // ====================================================================================================
        #region Method(s)
        public async Task Invoke(HttpContext pContext)
        {
            // Check URL parameters.
            if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "stylesheet"))
            {
                // Prepare
                byte[] s_Stylesheet = null;
                // Answers the "?stylesheet" request that the error XML's processing instruction
                // points at, so a browser can render error pages. This branch comes before the
                // configuration check, so it works even when configuration fails to load.
                using (Stream s_StylesheetResStream = this.GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.AspNetCore.VaultServer.Resources.BrowserStylesheet.xslt"))
                {
                    // The buffer is sized to the full resource length, and the whole resource is
                    // returned as one write.
                    s_Stylesheet = new byte[s_StylesheetResStream.Length];
                    s_StylesheetResStream.Read(s_Stylesheet, 0, (int)s_StylesheetResStream.Length);
                }

                // Send response: XSLT
                pContext.Response.ContentType = "text/xsl";
                // No status code is set, so the default 200 applies.
                await pContext.Response.Body.WriteAsync(s_Stylesheet, 0, s_Stylesheet.Length);
            }
            else
            {
                // Check configuration.
                try
                {
                    // Reading Settings forces configuration to load. A load failure is reported
                    // here as a 500 before any command processing begins.
                    _ = VaultServerConfig.Settings;
                }
                catch (Exception pExc)
                {
                    // The return is needed because every later branch reads Settings again.
                    await ProcessError(pContext, 500, string.Format("Vault Service general error: {0}", pExc.Message), pExc);
                    return;
                }

                // Log request.
                if (VaultServerConfig.Settings.LogHttp && s_pLog.IsDebugEnabled)
                {
                    // Logging the full encoded URL includes the ticket, so this only happens when
                    // both the LogHttp setting and debug logging are on.
                    s_pLog.DebugFormat("HTTP request: method=[{0}], url=[{1}]", pContext.Request.Method, pContext.Request.GetEncodedUrl());
                }

                // Skip OPTIONS requests.
                if (string.Equals(pContext.Request.Method, "OPTIONS", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Returning without writing leaves ASP.NET Core's default 200 status and an
                    // empty body for the preflight request.
                    s_pLog.Debug("Skipping OPTIONS request.");
                    return;
                }

                // Send version information.
                if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "version"))
                {
                    pContext.Response.ContentType = "text/plain";
                    // The version string is read from the assembly's file version and build date,
                    // and the response is plain text.
                    await pContext.Response.WriteAsync("ice.NET Vault Server version " + ReflectionUtils.AssemblyFileVersion<IceVaultServerHttpHandler>.VersionWithBuildDate + "\n");
                    await pContext.Response.WriteAsync("Copyright (c) ZALBEMEX GmbH. All rights reserved.\n");
                    return;
                }

                // Answer ping.
                if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "ping"))
                {
                    // Sets ice_status "ok" like the command branches do, so a caller that applies
                    // the same header check as ProcessRequest accepts the ping.
                    pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                    pContext.Response.Headers.Append("ice_status", "ok");
                    pContext.Response.ContentType = "text/plain";
                    await pContext.Response.WriteAsync("[OK]\n");
                    return;
                }

                // Send firewall authentication page.
                if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "fwauth"))
                {
                    // Loads the HTML template from an embedded resource and substitutes the
                    // configured authentication cookie name into its placeholder.
                    string s_Html = ReflectionUtils.GetTextResource(this.GetType().Assembly, "RaltaDor.IceNet.AspNetCore.VaultServer.Resources.FwAuth.html");
                    string s_CookieName = FirewallConfig.Settings.AuthCookieName;
                    // An empty or whitespace name only logs a warning and the page is still sent.
                    // A null name makes string.Replace remove the placeholder entirely.
                    if (string.IsNullOrWhiteSpace(s_CookieName))
                        s_pLog.Warn("Firewall configuration settings error: authentication cookie name is empty.");
                    string s_Page = s_Html.Replace("${FW_AUTH_COOKIE_NAME}", s_CookieName);
                    pContext.Response.ContentType = "text/html";
                    await pContext.Response.WriteAsync(s_Page);
                    return;
                }

                // Handle
                try
                {
                    // Read request.
                    string command = pContext.Request.Query["command"];
                    // A missing query parameter converts to a null string here, which
                    // CheckParameters then reports as a missing parameter.
                    string vaultName = pContext.Request.Query["vault"];
                    string contentId = pContext.Request.Query["id"];
                    string ticket = pContext.Request.Query["ticket"];
                    // Validates all four values before anything else runs, so the later Substring
                    // calls and the vault configuration lookups can rely on the format and
                    // existence checks made there.
                    CheckParameters(command, vaultName, contentId, ticket);
                    // Only the ticket's length is logged, never its content. The null check
                    // already done in CheckParameters makes the Length access possible.
                    s_pLog.DebugFormat("Processing request: command=[{0}], vault=[{1}], id=[{2}], ticket.length=[{3}]...", command, vaultName, contentId, ticket.Length);
                    // Any non-empty key parameter is refused. Because it is an
                    // ApplicationException, it lands in the general catch and becomes a 500.
                    if (!string.IsNullOrEmpty(pContext.Request.Query["key"]))
                        throw new ApplicationException("VaultServerHttpHandler error: URL param [key] is valid for Crypto Vaults only.");

                    // Check requested command.
                    if (command.Equals("create"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "POST");
                        // The method check and authorization both come before EnsureDirectory, so
                        // unauthorized requests never create directories on disk.
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        // Creates the two prefix directories and returns the nested path. For
                        // example, id "0123456789abcdefghij" maps to
                        // BasePath/01/0123/0123456789abcdefghij.
                        string filePath = EnsureDirectory(vaultName, contentId);

                        // Check if file already exists.
                        if (File.Exists(filePath))
                        {
                            // Existing content is never overwritten by create; the client gets a
                            // 403 instead.
                            await ProcessError(pContext, 403, string.Format("Vault Service error processing [create] command: File content [{0}] already exists.", contentId));
                        }
                        else
                        {
                            // Copy file.
                            if (!isZipped)
                            {
                                // FileMode.Create with asynchronous I/O. The whole request body is
                                // copied, because CopyAsync without a size reads until the body
                                // ends.
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true))
                                {
                                    await CopyAsync(pContext.Request.Body, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // With zip=true the upload body is gzip. It is decompressed on the
                                // way in, so the stored file always holds the plain content.
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true))
                                await using (var pGZipStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress))
                                {
                                    // The size limit is -1 here as well; decompression runs until
                                    // the gzip stream reports its end.
                                    await CopyAsync(pGZipStream, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                    pGZipStream.Close();
                                }
                            }

                            // Send response.
                            pContext.Response.StatusCode = (int)HttpStatusCode.Created;
                            // Returns 201 Created for a single-shot create, while the staged
                            // commands answer 200.
                            pContext.Response.Headers.Append("ice_status", "ok");
                        }
                    }
                    else if (command.Equals("create-start"))
                    {
                        // Check authorization
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        // Directories are created at this point, so the ".crt" temporary file
                        // shares the final file's directory and the later rename stays within one
                        // folder.
                        string filePath = EnsureDirectory(vaultName, contentId);

                        // Check if file already exists.
                        if (File.Exists(filePath))
                        {
                            // A finished file blocks a new staged upload just as it blocks create.
                            await ProcessError(pContext, 403, string.Format("Vault Service error processing [create-start] command: File content [{0}] already exists.", contentId));
                        }
                        else
                        {
                            // Variables
                            string tempFilePath = filePath + ".crt";

                            // Check if temporary file already exists.
                            if (File.Exists(tempFilePath))
                            {
                                // An existing ".crt" file means another staged upload for this id
                                // is still open. It must be completed or cancelled before a new
                                // one can start.
                                await ProcessError(pContext, 403, string.Format("Vault Service error processing [create-start] command: Temporary file content [{0}] already exists.", contentId));
                            }
                            else
                            {
                                // Copy file.
                                if (!isZipped)
                                {
                                    // The first chunk of a staged upload goes into the temporary
                                    // file. Later chunks are appended by create-continue.
                                    await using (FileStream pDestination = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true))
                                    {
                                        await CopyAsync(pContext.Request.Body, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                    }
                                }
                                else
                                {
                                    await using (FileStream pDestination = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true))
                                    await using (var pGZipStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress))
                                    {
                                        await CopyAsync(pGZipStream, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                        pGZipStream.Close();
                                    }
                                }

                                // Send response.
                                pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                                // The temporary file is not visible to read, getsize or append,
                                // because those look up the id without the ".crt" suffix.
                                pContext.Response.Headers.Add("ice_status", "ok");
                            }
                        }
                    }
                    else if (command.Equals("create-continue"))
                    {
                        // Check authorization
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        // Receives the temporary file's path from GetFilePath. The prefix
                        // directories are taken from the id itself, because adding ".crt" does not
                        // change its first four characters.
                        string filePath;

                        // Check existance of temporary file.
                        if (!GetFilePath(vaultName, contentId + ".crt", out filePath))
                        {
                            // A 404 tells the client that create-start was never called or that
                            // the upload was already completed or cancelled.
                            await ProcessError(pContext, 404, string.Format("Vault Service error processing [create-continue] command: Temporary file content [{0}] not found.", contentId));
                        }
                        else
                        {
                            // Check offset (if provided).
                            long offset;
                            // The offset is optional. When present, it must equal the bytes
                            // already stored, so a retried or out-of-order chunk is refused
                            // instead of being appended twice. For example, with 1048576 bytes
                            // stored, offset=1048576 is accepted, while a repeated chunk with
                            // offset=0 gets a 400.
                            if (TryGetParameter(pContext.Request, "offset", out offset))
                            {
                                // A failure to read the size becomes an ApplicationException and
                                // therefore a 500 from the general catch.
                                long storedSize = GetFileSize(filePath, contentId, command);
                                if (storedSize != offset)
                                {
                                    await ProcessError(pContext, 400, string.Format("Vault Service error processing [create-continue] command: Temporary file content [{0}] initial stored size [{1}] does not match expected offset [{2}].", contentId, storedSize, offset));
                                    // The explicit return is needed because the copy below would
                                    // otherwise still run after the error response.
                                    return;
                                }
                            }

                            // Copy file.
                            if (!isZipped)
                            {
                                // FileMode.Append opens the file positioned at its end, so the new
                                // chunk follows the existing bytes.
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Append))
                                {
                                    await CopyAsync(pContext.Request.Body, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Append))
                                await using (var pGZipStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress))
                                {
                                    await CopyAsync(pGZipStream, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                    pGZipStream.Close();
                                }
                            }

                            // Send response.
                            pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                            pContext.Response.Headers.Add("ice_status", "ok");
                        }
                    }
                    else if (command.Equals("create-complete"))
                    {
                        // Check authorization
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        // Computes the final path that the temporary file will be renamed to.
                        string filePath = EnsureDirectory(vaultName, contentId);

                        // Check if file already exists.
                        if (File.Exists(filePath))
                        {
                            // If the final file appears before completion, the temporary file is
                            // left in place and the request gets a 403.
                            await ProcessError(pContext, 403, string.Format("Vault Service error processing [create-complete] command: File content [{0}] already exists.", contentId));
                        }
                        else
                        {
                            // Variables
                            string tempFilePath;

                            // Check existance of temporary file.
                            if (!GetFilePath(vaultName, contentId + ".crt", out tempFilePath))
                            {
                                // Completing without a prior create-start, or completing twice,
                                // ends here with a 404.
                                await ProcessError(pContext, 404, string.Format("Vault Service error processing [create-complete] command: Temporary file content [{0}] not found.", contentId));
                            }
                            else
                            {
                                // Check offset (if provided).
                                long offset;
                                // Here the offset lets the client confirm the total stored length
                                // before the file is committed. For example, a client that sent 3
                                // chunks of 1000 bytes passes offset=3000, and any other stored
                                // size gets a 400 with the temporary file left untouched.
                                if (TryGetParameter(pContext.Request, "offset", out offset))
                                {
                                    long storedSize = GetFileSize(tempFilePath, contentId, command);
                                    if (storedSize != offset)
                                    {
                                        await ProcessError(pContext, 400, string.Format("Vault Service error processing [create-complete] command: Temporary file content [{0}] initial stored size [{1}] does not match expected offset [{2}].", contentId, storedSize, offset));
                                        return;
                                    }
                                }

                                // Rename temporary file.
                                File.Move(tempFilePath, filePath);

                                // Send response.
                                pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                                // Reached only after the temporary file has taken the final name.
                                // Only from then on do read, readpart, getsize, append and delete
                                // find the content.
                                pContext.Response.Headers.Add("ice_status", "ok");
                            }
                        }
                    }
                    else if (command.Equals("create-cancel"))
                    {
                        // Check authorization
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        string filePath = EnsureDirectory(vaultName, contentId);

                        // Check if file already exists.
                        if (File.Exists(filePath))
                        {
                            // Cancel is refused once the content is complete, so this command can
                            // never remove a finished file.
                            await ProcessError(pContext, 403, string.Format("Vault Service error processing [create-cancel] command: File content [{0}] is already complete.", contentId));
                        }
                        else
                        {
                            // Variables
                            string tempFilePath;

                            // Check existance of temporary file.
                            if (GetFilePath(vaultName, contentId + ".crt", out tempFilePath))
                            {
                                // A missing temporary file is not an error. Cancel still answers
                                // "ok", so repeating it has the same result.
                                File.Delete(tempFilePath);
                            }

                            // Send response.
                            pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                            pContext.Response.Headers.Add("ice_status", "ok");
                        }
                    }
                    else if (command.Equals("append"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "POST");
                        // Unlike the staged upload commands, append requires POST and the separate
                        // "w" permission.
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        string filePath;

                        // Check if file already exists.
                        if (!GetFilePath(vaultName, contentId, out filePath))
                        {
                            // Append needs an existing finished file in either the nested or the
                            // flat layout. It never creates one.
                            await ProcessError(pContext, 404, string.Format("Vault Service error processing [append] command: File content [{0}] not found.", contentId));
                        }
                        else
                        {
                            // Check offset (if provided).
                            long offset;
                            // Uses the same optional offset rule as create-continue, checked
                            // against the finished file's current length.
                            if (TryGetParameter(pContext.Request, "offset", out offset))
                            {
                                long storedSize = GetFileSize(filePath, contentId, command);
                                if (storedSize != offset)
                                {
                                    await ProcessError(pContext, 400, string.Format("Vault Service error processing [append] command: File content [{0}] initial stored size [{1}] does not match expected offset [{2}].", contentId, storedSize, offset));
                                    return;
                                }
                            }

                            // Copy file.
                            if (!isZipped)
                            {
                                // Appends with shared write access through asynchronous I/O; when
                                // zip=true the body is decompressed before it is stored.
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, true))
                                {
                                    await CopyAsync(pContext.Request.Body, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                await using (FileStream pDestination = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, true))
                                await using (var pGZipStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress))
                                {
                                    await CopyAsync(pGZipStream, pDestination, new byte[VaultServerConfig.Settings.BufferSize]).ConfigureAwait(false);
                                    pGZipStream.Close();
                                }
                            }

                            // Send response.
                            pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                            pContext.Response.Headers.Append("ice_status", "ok");
                        }
                    }
                    else if (command.Equals("delete"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "POST");
                        // Delete requires POST and the "d" permission before any file lookup is
                        // made.
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        string filePath;

                        // Check if file already exists.
                        if (!GetFilePath(vaultName, contentId, out filePath))
                        {
                            // Deleting content that does not exist answers 404 rather than "ok".
                            await this.ProcessError(pContext, 404, string.Format("Vault Service error processing [delete] command: File content [{0}] not found.", contentId));
                        }
                        else
                        {
                            // Delete file.
                            if (!VaultServerConfig.Settings.Vaults[vaultName].SkipDelete)
                            {
                                // With the vault's SkipDelete setting on, the file stays on disk
                                // but the client still receives "ok", so the two outcomes cannot
                                // be told apart from the response.
                                File.Delete(filePath);
                            }
                            else
                            {
                                s_pLog.InfoFormat("Deleting file content [{0}] skipped due to configuration.", contentId);
                            }

                            // Send response.
                            pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                            pContext.Response.Headers.Append("ice_status", "ok");
                        }
                    }
                    else if (command.Equals("read"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "GET");
                        // GET plus the "r" permission. The mime, file and disp parameters only
                        // shape the response headers.
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Determine mimetype
                        string mimeType = (string)pContext.Request.Query["mime"] ?? "application/octet-stream";
                        // Without a file parameter the download name is the content id.
                        string fileName = (string)pContext.Request.Query["file"] ?? contentId;
                        string contDisp = (string)pContext.Request.Query["disp"] ?? "attachment";
                        // The requested MIME type passes through HttpUtils.GetSafeMimeTypeValue
                        // before it is used as the response content type.
                        mimeType = HttpUtils.GetSafeMimeTypeValue(mimeType);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        FileInfo pFileInfo;
                        string filePath;

                        // Check if file already exists.
                        UrlInfo replicationSourceUrl = null;
                        long replicationContentSize = -1;
                        // The local file is tried first. Only a miss leads to replication sources,
                        // and only if the vault has any configured.
                        if (!GetFilePath(vaultName, contentId, out filePath))
                        {
                            // Returns the first source that answers getsize, the read URL for that
                            // source and the size it reported.
                            System.Tuple<bool, UrlInfo, long> replicationSource = await ReplicationFindSourceRead(pContext, vaultName, contentId, ticket);
                            if (replicationSource.Item1)
                            {
                                replicationSourceUrl = replicationSource.Item2;
                                replicationContentSize = replicationSource.Item3;
                            }
                            else
                            {
                                await ProcessError(pContext, 404, string.Format("Vault Service error processing [read] command: File content [{0}] not found.", contentId));
                                return;
                            }
                        }
                        // A non-null source URL means the content was found remotely and not
                        // locally.
                        if (replicationSourceUrl != null)
                        {
                            // filePath still holds the nested path composed by GetFilePath despite
                            // the miss. ReplicationRead stores its local copy there.
                            await ReplicationRead(pContext, vaultName, contentId, filePath, replicationSourceUrl, replicationContentSize, isZipped, mimeType, fileName, contDisp);
                        }
                        else
                        {
                            // The length is taken before the file is opened and is used both for
                            // the headers and as the copy limit.
                            pFileInfo = new FileInfo(filePath);
                            long transferSize = pFileInfo.Length;

                            // Copy file.
                            await using (FileStream pDestination = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
                            {
                                // On read, zip=true means the server compresses the response. This
                                // is the opposite direction from the upload commands, where it
                                // describes the request body.
                                if (isZipped)
                                    mimeType = "application/x-gzip";

                                // Send response.
                                s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);
                                pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                                pContext.Response.Headers.Append("ice_status", "ok");
                                // ice_size always carries the uncompressed length, even when the
                                // body is gzip.
                                pContext.Response.Headers.Append("ice_size", transferSize.ToString(CultureInfo.InvariantCulture));
                                pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue(contDisp, fileName));
                                if (!isZipped)
                                {
                                    // Content-Length is only sent uncompressed, because the
                                    // compressed length is not known before streaming.
                                    pContext.Response.Headers.Append("Content-Length", transferSize.ToString(CultureInfo.InvariantCulture));
                                }
                                pContext.Response.ContentType = mimeType;

                                // Disposing the GZipStream writes the gzip trailer into the
                                // response body, so the copy must finish inside this block.
                                if (isZipped)
                                {
                                    // Copy file and add zipping.
                                    await using (var pGZipStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress))
                                    {
                                        // The copy is capped at the length read earlier, so bytes
                                        // appended to the file during the transfer are not sent.
                                        await CopyAsync(pDestination, pContext, pGZipStream, new byte[VaultServerConfig.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                    }
                                }
                                else
                                {
                                    // Copy file.
                                    await CopyAsync(pDestination, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                    else if (command.Equals("readpart"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "GET");
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Check HTTP parameters
                        long offset = Int64.Parse((string)pContext.Request.Query["offset"], CultureInfo.InvariantCulture);
                        // The offset and size parameters are required here. A missing value makes
                        // Int64.Parse throw, which becomes a 500 from the general catch.
                        long size = Int64.Parse((string)pContext.Request.Query["size"], CultureInfo.InvariantCulture);

                        // Variables
                        bool isZipped = IsZipped(pContext.Request);
                        FileInfo pFileInfo;
                        string filePath;

                        // Check if file already exists.
                        UrlInfo replicationSourceUrl = null;
                        long replicationContentSize = -1;
                        if (!GetFilePath(vaultName, contentId, out filePath))
                        {
                            // The remote readpart URL carries the same offset and size, so the
                            // remote server is the one that cuts out the part.
                            System.Tuple<bool, UrlInfo, long> replicationSource = await ReplicationFindSourceReadpart(pContext, vaultName, contentId, offset, size, ticket);
                            if (replicationSource.Item1)
                            {
                                replicationSourceUrl = replicationSource.Item2;
                                replicationContentSize = replicationSource.Item3;
                            }
                            else
                            {
                                await ProcessError(pContext, 404, string.Format("Vault Service error processing [readpart] command: File content [{0}] not found.", contentId));
                                return;
                            }
                        }
                        if (replicationSourceUrl != null)
                        {
                            // A part is streamed straight through and, unlike a full read, is not
                            // stored locally.
                            await ReplicationReadpart(pContext, vaultName, contentId, offset, size, filePath, replicationSourceUrl, replicationContentSize, isZipped);
                        }
                        else
                        {
                            pFileInfo = new FileInfo(filePath);
                            var fileSize = pFileInfo.Length;
                            // A positive size is capped at the bytes left after the offset, and
                            // zero or a negative size means the rest of the file. For a 1000-byte
                            // file with offset 200: size 500 gives 500, size 900 gives 800 and
                            // size 0 gives 800.
                            long transferSize = size > 0 ? Math.Min(size, fileSize - offset) : fileSize - offset;

                            // Copy file.
                            s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);
                            using (FileStream pSource = File.OpenRead(filePath))
                            {
                                // Positions the read at the requested offset. The copy below then
                                // stops after transferSize bytes.
                                pSource.Seek(offset, SeekOrigin.Begin);

                                string mimeType = "application/octet-stream";
                                if (isZipped)
                                    mimeType = "application/x-gzip";

                                // Send response.
                                pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                                pContext.Response.Headers.Append("ice_status", "ok");
                                // ice_size reports the whole file's length, not the part's, so a
                                // client can plan its remaining parts. Content-Length below
                                // carries the part's length.
                                pContext.Response.Headers.Append("ice_size", pSource.Length.ToString(CultureInfo.InvariantCulture));
                                // The download name is always the content id; readpart does not
                                // use the mime, file or disp parameters.
                                pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", contentId));
                                if (!isZipped)
                                {
                                    pContext.Response.Headers.Append("Content-Length", transferSize.ToString(CultureInfo.InvariantCulture));
                                }
                                pContext.Response.ContentType = mimeType;

                                if (isZipped)
                                {
                                    // Copy file and add zipping.
                                    await using (var pGZipStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress))
                                    {
                                        // The same capped copy as the plain branch, routed through
                                        // a gzip encoder.
                                        await CopyAsync(pSource, pContext, pGZipStream, new byte[VaultServerConfig.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                    }
                                }
                                else
                                {
                                    await CopyAsync(pSource, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                    else if (command.Equals("getsize"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "GET");
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Variables
                        string filePath;
                        // -1 marks "no size from replication". Any value of 0 or more below means
                        // a source answered.
                        var size = -1L;

                        // Check if file exists.
                        if (!GetFilePath(vaultName, contentId, out filePath))
                        {
                            // This is also the entry point for remote servers' GetFileContentSize
                            // calls, so a getsize request can itself be forwarded along the
                            // replication chain.
                            var replicationSource = await ReplicationFindSourceGetsize(pContext, vaultName, contentId, ticket);
                            if (replicationSource.Item1)
                            {
                                size = replicationSource.Item2;
                            }
                            else
                            {
                                await ProcessError(pContext, 404, string.Format("Vault Service error processing [getsize] command: File content [{0}] not found.", contentId));
                                return;
                            }
                        }
                        var actualSize = -1L;
                        // A remote size is used as reported, without any local file access.
                        if (size >= 0)
                        {
                            actualSize = size;
                        }
                        else
                        {
                            try
                            {
                                // Reading the length can still fail if the file disappears between
                                // the lookup and this call. That case is answered with a 400.
                                FileInfo pFileInfo = new FileInfo(filePath);
                                actualSize = pFileInfo.Length;
                            }
                            catch (Exception excp)
                            {
                                await ProcessError(pContext, 400, string.Format("Vault Service error processing [getsize] command: Cannot access file size for content [{0}]: {1}", contentId, excp.Message), excp);
                                return;
                            }
                        }

                        // Send response.
                        pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                        pContext.Response.Headers.Append("ice_status", "ok");
                        pContext.Response.Headers.Append("ice_size", actualSize.ToString(CultureInfo.InvariantCulture));
                        if (size >= 0)
                        {
                            // ice_repl tells the caller that the content was not local and the
                            // size came from a replication source.
                            pContext.Response.Headers.Append("ice_repl", "true");
                        }
                        // The size is sent twice: in the ice_size header, which
                        // VaultReplicationClient reads, and in an XML body.
                        byte[] s_ResBytes = CreateGetSizeResponseXml(actualSize);
                        pContext.Response.ContentType = "text/xml";
                        await pContext.Response.Body.WriteAsync(s_ResBytes, 0, s_ResBytes.Length);
                    }
                    else if (command.Equals("list"))
                    {
                        // Check authorization
                        CheckHttpMethod(pContext.Request, "GET");
                        CheckAuthorization(command, vaultName, contentId, ticket);

                        // Check HTTP parameters
                        int maxResults = Int32.Parse((string)pContext.Request.Query["maxresults"], CultureInfo.InvariantCulture);
                        // Only the exact text "true", in any letter case, enables cleanup; any
                        // other value disables it.
                        bool cleanup = String.Equals((string)pContext.Request.Query["cleanup"], "true", StringComparison.OrdinalIgnoreCase);

                        // Variables
                        List<FileContentListItem> ltContentItems = null;

                        // Get content list.
                        try
                        {
                            // List still requires a content id that passes the 20-to-64-character
                            // check. It is handed to ListFiles, and the error text below describes
                            // it as the item the list continues after.
                            string vaultBasePath = VaultServerConfig.Settings.Vaults[vaultName].BasePath;
                            // ListFiles receives the base path, the constant 0, the result limit,
                            // the cleanup flag and the content id.
                            ltContentItems = VaultFileLister.ListFiles(vaultBasePath, 0, maxResults, cleanup, contentId);
                        }
                        catch (Exception excp)
                        {
                            await ProcessError(pContext, 400, string.Format("Vault Service error processing [list] command: Cannot retrieve content list after content [{0}]: {1}", contentId, excp.Message), excp);
                            return;
                        }

                        // Send response.
                        pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                        pContext.Response.Headers.Append("ice_status", "ok");
                        // Each listed item becomes a content element carrying its uuid and size
                        // attributes.
                        var s_ResBytes = CreateListResponseXml(ltContentItems);
                        pContext.Response.ContentType = "text/xml";
                        await pContext.Response.Body.WriteAsync(s_ResBytes, 0, s_ResBytes.Length);
                    }
                }
                catch (VaultProtocolException pExc)
                {
                    // Only replication transfers reach this catch, because the
                    // ReplicationFindSource methods catch their own failures. These are reported
                    // as 500, since the fault lies with the remote source and not with the
                    // request.
                    await ProcessError(pContext, 500, string.Format("Replication client error: {0}", pExc.Message), pExc);
                }
                catch (VaultParameterException pExc)
                {
                    // Parameter and HTTP method problems become 400.
                    await ProcessError(pContext, 400, string.Format("Vault Service parameter error: {0}", pExc.Message), pExc);
                }
                catch (VaultAuthorizationException pExc)
                {
                    // Authorization failures are also answered with 400, and the message names the
                    // exact check that failed.
                    await ProcessError(pContext, 400, string.Format("Vault Service authorization error: {0}", pExc.Message), pExc);
                }
                catch (ThreadAbortException pExc)
                {
                    // Only logs; no error response is written for this exception type.
                    s_pLog.DebugFormat(pExc, "ThreadAbortException: {0}", pExc.Message);
                }
                catch (Exception pExc)
                {
                    // Anything else, including ApplicationException from configuration lookups and
                    // parse failures, becomes a 500 with the exception's message.
                    await ProcessError(pContext, 500, string.Format("Vault Service general error: {0}", pExc.Message), pExc);
                }
            }
        }

        /// <summary>
        /// Checks run in the order command, vault, id, ticket, and the first failure throws, so a
        /// request lacking several parameters reports only the first one.
        /// </summary>
        private void CheckParameters(string command, string vaultName, string contentId, string ticket)
        {
            // Check command parameter.
            if (command == null)
                throw new VaultParameterException("Missing URL parameter 'command'.", "command");
            // Matching is exact and case-sensitive against the command list.
            if (!Array.Exists(s_aCommands, delegate(string c) { return c == command; }))
                throw new VaultParameterException(string.Format("Invalid URL parameter 'command' value [{0}].", command), "command");

            // Check vault name parameter.
            if (vaultName == null)
                throw new VaultParameterException("Missing URL parameter 'vault'.", "vault");
            // A vault name must be 1 to 128 characters of letters, digits, dots and underscores.
            // The explicit length check is what rejects the empty string, because the pattern
            // alone accepts it.
            if ((vaultName.Length < 1) || (vaultName.Length > 128) || (!Regex.IsMatch(vaultName, "^[0-9a-zA-Z\\._]*$")))
                throw new VaultParameterException(string.Format("Invalid URL parameter 'vault' value [{0}].", vaultName), "vault");
            // An unknown vault throws ApplicationException rather than a parameter error, so
            // Invoke answers 500 instead of 400.
            if (!VaultServerConfig.Settings.Vaults.ContainsKey(vaultName))
                throw new ApplicationException(string.Format("Configuration for vault name [{0}] not found.", vaultName));

            // Check content ID parameter.
            if (contentId == null)
                throw new VaultParameterException("Missing URL parameter 'id'.", "id");
            // An id must be 20 to 64 characters of letters, digits, hyphens and underscores. The
            // minimum length lets EnsureDirectory and GetFilePath take Substring(0, 4) without
            // failing. The character set excludes path separators and dots, so the id cannot step
            // out of the vault's base path.
            if ((contentId.Length < 20) || (contentId.Length > 64) || (!Regex.IsMatch(contentId, "^[0-9a-zA-Z\\-_]*$")))
                throw new VaultParameterException(string.Format("Invalid URL parameter 'id' value [{0}].", contentId), "id");

            // Check ticket parameter.
            if (ticket == null)
                throw new VaultParameterException("Missing URL parameter 'ticket'.", "ticket");
            // Only a minimum length is checked here. The ticket's real content is verified in
            // CheckAuthorization.
            if (ticket.Length < 20)
                throw new VaultParameterException(string.Format("Invalid URL parameter 'ticket' value [{0}].", ticket), "ticket");
        }
        /// <summary>
        /// Returns false with value -1 for a missing or empty parameter. A present but non-numeric
        /// value makes Int64.Parse throw, which Invoke answers with a 500.
        /// </summary>
        private bool TryGetParameter(HttpRequest pRequest, string name, out long value)
        {
            bool retVal = false;
            value = -1;

            // Get string value.
            string s_Val = pRequest.Query[name];

            // Parse string.
            if (!String.IsNullOrEmpty(s_Val))
            {
                value = Int64.Parse(s_Val, CultureInfo.InvariantCulture);
                retVal = true;
            }

            return retVal;
        }
        /// <summary>
        /// The method name is compared ignoring case, and a mismatch is a parameter error, answered
        /// with 400.
        /// </summary>
        private void CheckHttpMethod(HttpRequest request, string method)
        {
            if (!string.Equals(request.Method, method, StringComparison.OrdinalIgnoreCase))
                throw new VaultParameterException(string.Format("HTTP method mismatch. Expected [{0}], actual [{1}].", method, request.Method), "HTTP method");
        }
        /// <summary>
        /// The ticket is base64 of an XML document. Its root element carries attributes v (vault),
        /// i (id), p (permission letters), e (expiry) and s (signature), and each must agree with
        /// the request before the signature over them is verified.
        /// </summary>
        private void CheckAuthorization(string command, string vaultName, string contentId, string ticket)
        {
            try
            {
                // Retrieve encapsulated information.
                var s_Ticket = RaltaDor.IceNet.Sdk.Utils.XmlUtils.LoadSafeDocument(Convert.FromBase64String(ticket));
                // XmlElement.GetAttribute returns an empty string for a missing attribute. A
                // ticket without v or i therefore fails the comparisons below instead of throwing.
                var s_VaultName = s_Ticket.DocumentElement.GetAttribute("v");
                var s_Id = s_Ticket.DocumentElement.GetAttribute("i");
                var s_Permisson = s_Ticket.DocumentElement.GetAttribute("p");
                var s_Expiration = s_Ticket.DocumentElement.GetAttribute("e");
                var s_Signature = s_Ticket.DocumentElement.GetAttribute("s");

                // Check encapsulated information.
                if (s_VaultName != vaultName)
                    throw new VaultAuthorizationException("Vault vs. ticket mismatch.");
                // The ticket is bound to one content id, even for list, where that id is only a
                // continuation point.
                if (s_Id != contentId)
                    throw new VaultAuthorizationException("ID vs. ticket mismatch.");

                // Check expiration.
                if (DateTimeUtils.ParseUtc(s_Expiration) < DateTime.UtcNow)
                    throw new VaultAuthorizationException("Ticket expired.");

                // Check permission.
                if (command.Equals("create") || command.Equals("create-start") || command.Equals("create-continue") || command.Equals("create-complete") || command.Equals("create-cancel"))
                {
                    // Permissions are single letters tested with Contains: c for the create
                    // family, w for append, r for read, readpart and getsize, d for delete and l
                    // for list. For example, p="rw" allows read and append but not delete.
                    if (!s_Permisson.Contains("c"))
                        throw new VaultAuthorizationException("Missing create permission.");
                }
                else if (command.Equals("append"))
                {
                    if (!s_Permisson.Contains("w"))
                        throw new VaultAuthorizationException("Missing write permission.");
                }
                else if (command.Equals("read") || command.Equals("readpart") || command.Equals("getsize"))
                {
                    if (!s_Permisson.Contains("r"))
                        throw new VaultAuthorizationException("Missing read permission.");
                }
                else if (command.Equals("delete"))
                {
                    if (!s_Permisson.Contains("d"))
                        throw new VaultAuthorizationException("Missing delete permission.");
                }
                else if (command.Equals("list"))
                {
                    if (!s_Permisson.Contains("l"))
                        throw new VaultAuthorizationException("Missing list permission.");
                }
                else
                {
                    // This branch covers any command that matches none of the permission groups
                    // above.
                    throw new VaultAuthorizationException(string.Format("Invalid command [{0}].", command));
                }

                // Verify signature
                VerifySignature(s_VaultName, s_Id, s_Permisson, s_Expiration, s_Signature);
            }
            catch (VaultAuthorizationException)
            {
                // Rethrows unchanged so the specific message about which check failed reaches the
                // client.
                throw;
            }
            catch (Exception excp)
            {
                // On error: Throw authorization exception.
                s_pLog.Debug("Authorization check failed for technical reason: " + excp.Message, excp);
                // Bad base64, malformed XML, a missing root element or an unparseable expiry all
                // end here as a VaultAuthorizationException, and so as a 400 instead of a 500.
                throw new VaultAuthorizationException("Authorization check failed for technical reason: " + excp.Message, excp);
            }
        }
        /// <summary>
        /// Checks that the ticket's signature covers exactly the vault, id, permission and expiry
        /// values the request was authorized with, using the vault's configured public key.
        /// </summary>
        private void VerifySignature(string vaultName, string id, string permission, string expiration, string signature)
        {
            // Signer
            bool isSigned = false;

            // Execute
            try
            {
                // The signed data is the ASCII concatenation of the four values with no
                // separators. For example, vault "docs", a 20-character id, permission "r" and
                // expiry E give "docs" + id + "r" + E. A signer must build the same string.
                byte[] dataBuffer = Encoding.ASCII.GetBytes(vaultName + id + permission + expiration);
                string sPublicKey = VaultServerConfig.Settings.Vaults[vaultName].PublicKeyXml;
                // SHA-256 with the padding chosen by the vault's AuthorizationMethod setting. The
                // signature string is passed to SecurityUtils exactly as it came from the ticket.
                isSigned = SecurityUtils.RsaVerifyDigitalSignature(sPublicKey, SecurityUtils.RsaSigningHash.Sha256, GetRsaPadding(vaultName), dataBuffer, signature);
            }
            catch (Exception excp)
            {
                // On error: Throw authorization exception.
                s_pLog.Debug("Signature verification failed for technical reason: " + excp.Message, excp);
                // Key parsing or padding-selection errors become authorization failures here, so
                // they cannot surface as a 500.
                throw new VaultAuthorizationException("Signature verification failed for technical reason: " + excp.Message, excp);
            }

            // Validate
            if (!isSigned)
                throw new VaultAuthorizationException("Invalid signature.");
        }

        /// <summary>
        /// Maps the vault's configured authorization method to an RSA padding mode: RsaPkcs1 to the
        /// default padding, RsaPss to PSS.
        /// </summary>
        private SecurityUtils.RsaPadding GetRsaPadding(string vaultName)
        {
            var padding = VaultServerConfig.Settings.Vaults[vaultName].AuthorizationMethod;
            switch (padding)
            {
                case VaultServerConfig.AuthorizationMethod.RsaPkcs1:
                    return SecurityUtils.RsaPadding.Default;
                case VaultServerConfig.AuthorizationMethod.RsaPss:
                    return SecurityUtils.RsaPadding.Pss;
                default:
                    // Any other configured value throws. Because this runs inside
                    // VerifySignature's try block, the request is answered as an authorization
                    // failure.
                    throw new ApplicationException("Invalid RsaPadding value.");
            }
        }

        /// <summary>
        /// Only "true", in any letter case, counts. Values such as "1" or "yes" mean not zipped.
        /// The flag means a gzip request body for uploads and a gzip response for reads.
        /// </summary>
        private bool IsZipped(HttpRequest pRequest)
        {
            bool retVal = false;

            // Get string value.
            if (!string.IsNullOrEmpty(pRequest.Query["zip"]))
                retVal = string.Equals(pRequest.Query["zip"], "true", StringComparison.OrdinalIgnoreCase);

            return retVal;
        }

        /// <summary>
        /// Builds the nested layout from the id's first 2 and first 4 characters and creates both
        /// directory levels when they are missing. For example, id "abcdef..." lives in
        /// BasePath/ab/abcd/.
        /// </summary>
        internal string EnsureDirectory(string vaultName, string storageId)
        {
            // Components
            string s_Path1 = Path.Combine(VaultServerConfig.Settings.Vaults[vaultName].BasePath, storageId.Substring(0, 2));
            string s_Path2 = Path.Combine(s_Path1, storageId.Substring(0, 4));

            // Ensure
            if (!Directory.Exists(s_Path1))
                Directory.CreateDirectory(s_Path1);
            if (!Directory.Exists(s_Path2))
                Directory.CreateDirectory(s_Path2);

            // Only the directories are created; the returned file path is not checked or created.
            return Path.Combine(s_Path2, storageId);
        }
        /// <summary>
        /// Looks first in the nested layout, then directly in the vault's base path. On a miss,
        /// filePath is still left holding the nested path, which the read branch passes on as the
        /// place to store a replicated copy.
        /// </summary>
        internal bool GetFilePath(string vaultName, string storageId, out string filePath)
        {
            // Compose file path.
            filePath = Path.Combine(VaultServerConfig.Settings.Vaults[vaultName].BasePath, storageId.Substring(0, 2), storageId.Substring(0, 4), storageId);
            // A file found in the nested layout wins, so the flat path is only checked when the
            // nested one is missing.
            if (File.Exists(filePath))
                return true;

            // Compose alternative file path.
            string altPath = Path.Combine(VaultServerConfig.Settings.Vaults[vaultName].BasePath, storageId);
            if (File.Exists(altPath))
            {
                filePath = altPath;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Wraps any file-system error with the content id and command name. Callers turn the
        /// resulting ApplicationException into a 500.
        /// </summary>
        internal long GetFileSize(string filePath, string contentId, string command)
        {
            // Variables
            long s_Size;

            try
            {
                FileInfo pFileInfo = new FileInfo(filePath);
                s_Size = pFileInfo.Length;
            }
            catch (Exception excp)
            {
                throw new ApplicationException(string.Format("Cannot retrieve file size for content [{0}] during [{1}] command: {2}", contentId, command, excp.Message), excp);
            }

            return s_Size;
        }

        /// <summary>
        /// Copies until the input ends or, when size is 0 or more, until exactly that many bytes
        /// have been read. Each read asks for at most the remaining count, so no extra bytes are
        /// consumed. For example, size 10000 with a 4096-byte buffer reads 4096, 4096, then 1808.
        /// </summary>
        internal async Task CopyAsync(Stream input, Stream output, byte[] buffer, long size = -1)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (input == null)
                throw new ArgumentNullException("input");
            if (output == null)
                throw new ArgumentNullException("output");
            if (buffer.Length == 0)
                throw new ArgumentException("Buffer has length of 0");

            // Copying
            int read;
            var transferStart = DateTime.UtcNow;
            long totalSize = 0;
            // The size condition is checked before each read, so a size of 0 copies nothing, and
            // an input that ends early just stops the loop without an error.
            while ((size < 0 || totalSize < size) && (read = await input.ReadAsync(buffer, 0, size < 0 ? buffer.Length : (int)Math.Min(size - totalSize, buffer.Length)).ConfigureAwait(false)) > 0)
            {
                await output.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                totalSize += read;
            }
            // Logged only after a full copy. An exception from the streams skips the log.
            LogTransferPerformance(transferStart, totalSize);
        }
        /// <summary>
        /// Used when the output goes to the HTTP response. It limits reads the same way as the
        /// other overload but flushes the response after roughly every FlushSize bytes, so the
        /// client starts receiving data during long transfers.
        /// </summary>
        internal async Task CopyAsync(Stream input, HttpContext context, Stream contextOutputStream, byte[] buffer, long size = -1)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (input == null)
                throw new ArgumentNullException("input");
            if (context == null)
                throw new ArgumentNullException("context");
            if (buffer.Length == 0)
                throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");

            // Copying
            int read;
            var transferStart = DateTime.UtcNow;
            // For example, with FlushSize 1 MB and a 64 KB buffer the response is flushed after
            // every 16 writes.
            int flushSize = VaultServerConfig.Settings.FlushSize;
            long totalSize = 0, unflushedSize = 0;
            while ((size < 0 || totalSize < size) && (read = await input.ReadAsync(buffer, 0, size < 0 ? buffer.Length : (int)Math.Min(size - totalSize, buffer.Length)).ConfigureAwait(false)) > 0)
            {
                await contextOutputStream.WriteAsync(buffer, 0, read).ConfigureAwait(false);

                totalSize += read;
                unflushedSize += read;

                if (unflushedSize >= flushSize)
                {
                    // A client disconnect is only noticed at flush points. The method then returns
                    // normally without logging, and the caller has no signal that the copy stopped
                    // early.
                    if (context.RequestAborted.IsCancellationRequested)
                        return;

                    // The counter is reset only after a successful flush, so the next flush comes
                    // after another FlushSize bytes.
                    await contextOutputStream.FlushAsync().ConfigureAwait(false);
                    unflushedSize = 0;
                }
            }
            LogTransferPerformance(transferStart, totalSize);
        }
        /// <summary>
        /// Logs bytes, seconds and the rate in MB/s (1 MB = 1048576 bytes), and only when debug
        /// logging is on. For example, 10485760 bytes in 2 s is logged as 5 MB/s.
        /// </summary>
        private void LogTransferPerformance(DateTime transferStart, long transferSize)
        {
            // Log performance.
            if (s_pLog.IsDebugEnabled)
            {
                var transferEnd = DateTime.UtcNow;
                double transferTime = (transferEnd - transferStart).TotalSeconds;
                // A zero elapsed time, possible for tiny transfers, would divide by zero, so that
                // case gets its own message.
                if (transferTime > 0)
                {
                    double mbs = transferSize / transferTime / (1024 * 1024);
                    s_pLog.DebugFormat("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", transferSize, transferTime, mbs);
                }
                else
                {
                    s_pLog.DebugFormat("--> transferred {0:#,0} bytes in not measurable time.", transferSize);
                }
            }
        }

        /// <summary>
        /// Processes the specified error state by logging it as ERROR and then sending an HTTP error response to the client.
        /// </summary>
        /// <param name="pContext">The context.</param>
        /// <param name="httpStatusCode">The HTTP status code to be sent with the response.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private async Task ProcessError(HttpContext pContext, int httpStatusCode, string errorMessage)
        {
            await this.ProcessError(pContext, httpStatusCode, errorMessage, null);
        }
        /// <summary>
        /// Processes the specified error state by logging it as ERROR and then sending an HTTP error response to the client.
        /// </summary>
        /// <param name="pContext">The context.</param>
        /// <param name="httpStatusCode">The HTTP status code to be sent with the response.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="ex">An inner exception (optional).</param>
        /// <returns></returns>
        private async Task ProcessError(HttpContext pContext, int httpStatusCode, string errorMessage, Exception ex)
        {
            // The exception and its stack are logged only when debug logging is on. Otherwise just
            // the message is logged at error level.
            if ((ex != null) && (s_pLog.IsDebugEnabled))
            {
                s_pLog.Error(errorMessage, ex);
            }
            else
            {
                s_pLog.Error(errorMessage);
            }
            // The client receives the same message that was logged, wrapped in the error XML.
            await this.WriteErrorResponse(pContext, httpStatusCode, errorMessage, ex);
        }

        /// <summary>
        /// Writes an HTTP error response to the client.
        /// </summary>
        /// <param name="pContext">The context.</param>
        /// <param name="httpStatusCode">The HTTP status code to be sent with the response.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private async Task WriteErrorResponse(HttpContext pContext, int httpStatusCode, string errorMessage)
        {
            await this.WriteErrorResponse(pContext, httpStatusCode, errorMessage, null);
        }
        /// <summary>
        /// Writes an HTTP error response to the client.
        /// </summary>
        /// <param name="pContext">The context.</param>
        /// <param name="httpStatusCode">The HTTP status code to be sent with the response.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="ex">An inner exception (optional).</param>
        /// <returns></returns>
        private async Task WriteErrorResponse(HttpContext pContext, int httpStatusCode, string errorMessage, Exception ex)
        {
            // Builds the whole XML document in memory first, so its length is known before
            // anything is written.
            var s_ResBytes = CreateResponseXml(errorMessage, ex);

            // A branch may already have set these headers before failing. Removing them keeps a
            // stale length from cutting off the error body and stops a browser from offering the
            // error as a download.
            pContext.Response.Headers.Remove("Content-Length");
            pContext.Response.Headers.Remove("Content-Disposition");
            // Setting the status here only works while the response has not started. A failure
            // during streaming happens after the headers were sent.
            pContext.Response.StatusCode = httpStatusCode;
            pContext.Response.ContentType = "text/xml";
            await pContext.Response.Body.WriteAsync(s_ResBytes, 0, s_ResBytes.Length);
        }

        private byte[] CreateResponseXml(string errorMessage)
        {
            return CreateResponseXml(errorMessage, null);
        }
        /// <summary>
        /// Writes an iceVaultError document with message and details elements and a stylesheet
        /// link. The shape matches what TryGetMessageDetailsFromResponse parses on the replication
        /// side.
        /// </summary>
        private byte[] CreateResponseXml(string errorMessage, Exception ex)
        {
            // Variables
            byte[] xmlData;

            // Create XML response.
            using (var memoryStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                // The writer closes the memory stream when it is disposed. MemoryStream.ToArray
                // still returns the content after closing, which the copy below depends on.
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (var xmlWriter = XmlWriter.Create(memoryStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    // Points at "?stylesheet", which Invoke answers with the embedded XSLT, so a
                    // browser shows the error formatted.
                    xmlWriter.WriteProcessingInstruction("xml-stylesheet", "href=\"?stylesheet\" type=\"text/xsl\"");
                    xmlWriter.WriteStartElement("iceVaultError");
                    xmlWriter.WriteStartElement("message");
                    xmlWriter.WriteString(errorMessage);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("details");
                    // Defaults to false, so a configuration that cannot be read hides the details
                    // instead of exposing them.
                    bool s_ErrDetails = false;
                    try
                    {
                        // A ConfigurationException here is ignored because the error may itself
                        // come from broken configuration, and the error page must still be
                        // written.
                        s_ErrDetails = VaultServerConfig.Settings.ErrorDetails;
                    }
                    catch (ConfigurationException)
                    {
                        // Ignore.
                    }
                    if (s_ErrDetails)
                    {
                        if (ex != null)
                        {
                            // With details enabled, an error that has no exception gets an empty
                            // details element.
                            xmlWriter.WriteString(RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.BuildCompleteStackTrace(ex));
                        }
                    }
                    else
                    {
                        // The details element is always present, so a reader that requires both
                        // nodes still finds it.
                        xmlWriter.WriteString("=== Error details disabled by configuration. ===");
                    }
                    xmlWriter.WriteEndElement();
                    // Adds a comment whose text is loaded from an embedded resource, placed after
                    // the details element inside the root.
                    this.PadErrorResponse(xmlWriter);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                xmlData = memoryStream.ToArray();
            }

            return xmlData;
        }
        private void PadErrorResponse(XmlWriter pXmlWriter)
        {
            pXmlWriter.WriteComment(RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.GetTextResource(typeof(VaultServerConfig).Assembly, "RaltaDor.IceNet.AspNetCore.VaultServer.Resources.PadErrorResponse.txt"));
        }

        /// <summary>
        /// Produces a one-element document holding the size in invariant-culture digits, such as
        /// &lt;size&gt;1048576&lt;/size&gt;.
        /// </summary>
        private byte[] CreateGetSizeResponseXml(long size)
        {
            // Variables
            byte[] xmlData;

            // Create XML response.
            using (var memoryStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (var xmlWriter = XmlWriter.Create(memoryStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("size");
                    xmlWriter.WriteString(size.ToString(CultureInfo.InvariantCulture));
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                xmlData = memoryStream.ToArray();
            }

            return xmlData;
        }

        /// <summary>
        /// Produces a contents element with one content element per item, each with uuid and size
        /// attributes. An empty list gives an empty contents element.
        /// </summary>
        private byte[] CreateListResponseXml(List<FileContentListItem> ltContentItems)
        {
            // Variables
            byte[] xmlData;

            // Create XML response.
            using (var memoryStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (var xmlWriter = XmlWriter.Create(memoryStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("contents");
                    foreach (var contentItem in ltContentItems)
                    {
                        xmlWriter.WriteStartElement("content");
                        xmlWriter.WriteAttributeString("uuid", contentItem.ContentUuid);
                        xmlWriter.WriteAttributeString("size", contentItem.ContentSize.ToString(CultureInfo.InvariantCulture));
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                xmlData = memoryStream.ToArray();
            }

            return xmlData;
        }

        /// <summary>
        /// Streams content from a replication source to the client and at the same time into a work
        /// file named filePath plus "_", a new GUID and ".rep". The GUID keeps concurrent requests
        /// for the same id from sharing a file. Directories are ensured first because the failed
        /// lookup did not create them. Afterwards the work file is moved to filePath, so later
        /// reads are served locally.
        /// </summary>
        private async Task ReplicationRead(HttpContext pContext, string vaultName, string contentId, string filePath, UrlInfo replicationSourceUrl, long replicationContentSize, bool isZipped, string mimeType, string fileName, string contDisp)
        {
            // Components
            s_pLog.DebugFormat("--> Read with replication [URL={0}]...", replicationSourceUrl.Url);

            // Temp file
            string workFilePath = filePath + "_" + Guid.NewGuid() + ".rep";

            // Ensure file directory
            EnsureDirectory(vaultName, contentId);

            // Create http client
            VaultReplicationClient client = new IceVaultServerHttpHandler.VaultReplicationClient(vaultName, replicationSourceUrl.Source);

            // Http request
            using (var request = new HttpRequestMessage(HttpMethod.Get, replicationSourceUrl.Url))
            {
                // If the remote side fails, ProcessRequest throws before the delegate runs. No
                // response headers have been set at that point, so Invoke can still send a 500.
                await client.ProcessRequest(request, "read", 200, async delegate (HttpResponseMessage response)
                {
                    // Variables
                    bool isReplicationCompleted = false;

                    // The finally block runs even if copying throws, so the work file is always
                    // moved or removed.
                    try
                    {
                        // Streams
                        using (var pResponseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        await using (FileStream pDestination = new FileStream(workFilePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true))
                        {
                            // Rebinding the captured parameter only affects the content type of
                            // this response.
                            if (isZipped)
                                mimeType = "application/x-gzip";

                            // Send response.
                            s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", replicationContentSize);
                            pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                            pContext.Response.Headers.Append("ice_status", "ok");
                            // The size comes from the earlier getsize call, not from this
                            // response. Content-Length relies on the remote content not changing
                            // between the two calls.
                            pContext.Response.Headers.Append("ice_size", replicationContentSize.ToString(CultureInfo.InvariantCulture));
                            // Marks the response as served through replication, just as getsize
                            // does.
                            pContext.Response.Headers.Append("ice_repl", "true");
                            pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue(contDisp, fileName));
                            if (!isZipped)
                            {
                                pContext.Response.Headers.Append("Content-Length", replicationContentSize.ToString(CultureInfo.InvariantCulture));
                            }
                            pContext.Response.ContentType = mimeType;

                            if (!isZipped)
                            {
                                // For compressed sources the URL included zip=true, so the remote
                                // body is gzip. Decompressing here means both the work file and
                                // the client get plain bytes. The decoder is created with
                                // leaveOpen true, so the response stream is disposed by its own
                                // using block.
                                if (replicationSourceUrl.Source.IsCompressed)
                                {
                                    // Unzip
                                    await using (var pGZipStreamReq = new GZipStream(pResponseStream, CompressionMode.Decompress, true))
                                    {
                                        // The same buffer goes to the work file first and then to
                                        // the client, so the stored copy matches what was sent.
                                        await ReplicationCopySwitchAsync(pGZipStreamReq, pDestination, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize]);
                                    }
                                }
                                else
                                {
                                    // As is
                                    await ReplicationCopySwitchAsync(pResponseStream, pDestination, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize]);
                                }
                            }
                            else
                            {
                                // When the client asked for zip=true, the response is
                                // re-compressed locally, whatever encoding the source used.
                                await using (var pGZipStreamResp = new GZipStream(pContext.Response.Body, CompressionMode.Compress))
                                {
                                    if (replicationSourceUrl.Source.IsCompressed)
                                    {
                                        // Unzip and compress response
                                        await using (var pGZipStreamReq = new GZipStream(pResponseStream, CompressionMode.Decompress, true))
                                        {
                                            await ReplicationCopySwitchAsync(pGZipStreamReq, pDestination, pContext, pGZipStreamResp, new byte[VaultServerConfig.Settings.BufferSize]);
                                        }
                                    }
                                    else
                                    {
                                        // Compress response
                                        await ReplicationCopySwitchAsync(pResponseStream, pDestination, pContext, pGZipStreamResp, new byte[VaultServerConfig.Settings.BufferSize]);
                                    }
                                }
                            }

                            // Mark replication as completed, unless the client aborted it.
                            isReplicationCompleted = !pContext.RequestAborted.IsCancellationRequested;
                        }
                    }
                    finally
                    {
                        // Add file at configured location.
                        await Task.Run(delegate ()
                        {
                            // Task.Run moves the synchronous file move and delete off the request
                            // thread. Any error in either step is only logged, so it never changes
                            // the response the client already received.
                            try
                            {
                                // The move happens only for a copy that finished without a client
                                // abort, and only if no other request stored the file meanwhile.
                                // Otherwise the work file is simply removed below.
                                if (isReplicationCompleted && !File.Exists(filePath))
                                {
                                    s_pLog.DebugFormat("Adding replication file from [{0}]...", workFilePath);
                                    // After a successful move the work file no longer exists, so
                                    // the cleanup below finds nothing to delete.
                                    File.Move(workFilePath, filePath);
                                }
                            }
                            catch (Exception excp)
                            {
                                s_pLog.ErrorFormat(excp, "Error adding replication file from [{0}]: {1}", workFilePath, excp.Message);
                            }
                            finally
                            {
                                // Cleanup
                                try
                                {
                                    // Removes partial copies from aborted, failed or duplicate
                                    // transfers.
                                    if (File.Exists(workFilePath))
                                    {
                                        s_pLog.DebugFormat("Cleaning up replication file [{0}]...", workFilePath);
                                        File.Delete(workFilePath);
                                    }
                                }
                                catch (Exception excp)
                                {
                                    s_pLog.ErrorFormat(excp, "Error cleaning up replication file [{0}]: {1}", workFilePath, excp.Message);
                                }
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Forwards a remote readpart straight to the client. No local copy is kept, because a part
        /// cannot complete the content.
        /// </summary>
        private async Task ReplicationReadpart(HttpContext pContext, string vaultName, string contentId, long offset, long size, string filePath, UrlInfo replicationSourceUrl, long replicationContentSize, bool isZipped)
        {
            // Components
            s_pLog.DebugFormat("--> Readpart with replication [URL={0}]...", replicationSourceUrl.Url);

            // Create http client
            VaultReplicationClient client = new IceVaultServerHttpHandler.VaultReplicationClient(vaultName, replicationSourceUrl.Source);

            // Http request
            using (var request = new HttpRequestMessage(HttpMethod.Get, replicationSourceUrl.Url))
            {
                // As with ReplicationRead, a remote failure throws before any response header is
                // set.
                await client.ProcessRequest(request, "readpart", 200, async delegate (HttpResponseMessage response)
                {
                    // Streams
                    using (var pZipStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        string mimeType = "application/octet-stream";
                        if (isZipped)
                            mimeType = "application/x-gzip";

                        // Uses the same rule as the local readpart, based on the size the remote
                        // source reported. For example, 5000 bytes with offset 4000 and size 2000
                        // gives 1000.
                        long transferSize = size > 0 ? Math.Min(size, replicationContentSize - offset) : replicationContentSize - offset;
                        s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);

                        // Send response.
                        pContext.Response.StatusCode = (int)HttpStatusCode.OK;
                        pContext.Response.Headers.Append("ice_status", "ok");
                        // ice_size carries the whole content's remote size, matching what the
                        // local readpart reports.
                        pContext.Response.Headers.Append("ice_size", replicationContentSize.ToString(CultureInfo.InvariantCulture));
                        pContext.Response.Headers.Append("ice_repl", "true");
                        // The download name is always the content id, as in the local readpart.
                        pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", contentId));
                        if (!isZipped)
                        {
                            pContext.Response.Headers.Append("Content-Length", transferSize.ToString(CultureInfo.InvariantCulture));
                        }
                        pContext.Response.ContentType = mimeType;

                        if (!isZipped)
                        {
                            if (replicationSourceUrl.Source.IsCompressed)
                            {
                                // Unzip
                                await using (var pGZipStreamReq = new GZipStream(pZipStream, CompressionMode.Decompress, true))
                                {
                                    // No size limit is passed, so every byte the remote readpart
                                    // returns is forwarded. The part boundaries come from the
                                    // offset and size in the remote URL.
                                    await CopyAsync(pGZipStreamReq, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize]);
                                }
                            }
                            else
                            {
                                // As is
                                await CopyAsync(pZipStream, pContext, pContext.Response.Body, new byte[VaultServerConfig.Settings.BufferSize]);
                            }
                        }
                        else
                        {
                            // The response is gzip-encoded locally whenever the client asked for
                            // zip=true.
                            await using (var pGZipStreamResp = new GZipStream(pContext.Response.Body, CompressionMode.Compress))
                            {
                                if (replicationSourceUrl.Source.IsCompressed)
                                {
                                    // Unzip and compress response
                                    await using (var pGZipStreamReq = new GZipStream(pZipStream, CompressionMode.Decompress, true))
                                    {
                                        await CopyAsync(pGZipStreamReq, pContext, pGZipStreamResp, new byte[VaultServerConfig.Settings.BufferSize]);
                                    }
                                }
                                else
                                {
                                    // Compress response
                                    await CopyAsync(pZipStream, pContext, pGZipStreamResp, new byte[VaultServerConfig.Settings.BufferSize]);
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Tries the vault's replication sources in configured order and stops at the first one
        /// that answers getsize. Any exception, including a detected replication cycle, is logged
        /// at debug level and the next source is tried. Returns false with no URL and -1 when none
        /// answers.
        /// </summary>
        private async Task<System.Tuple<bool, UrlInfo, long>> ReplicationFindSourceRead(HttpContext currentContext, string vaultName, string contentId, string ticket)
        {
            // Prepare
            VaultServerConfig.VaultConfig s_VaultSetting = VaultServerConfig.Settings.Vaults[vaultName];

            // Has replication source?
            if (s_VaultSetting.HasReplicationSources)
            {
                // Check if content is available on remote locations
                foreach (VaultServerConfig.ReplicationSource s_RepSource in s_VaultSetting.ReplicationSources)
                {
                    // Remote repository client
                    VaultReplicationClient s_RepClient = new IceVaultServerHttpHandler.VaultReplicationClient(vaultName, s_RepSource);

                    // Call remote vault
                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", s_RepSource.BaseUrl);
                    try
                    {
                        // Probing with getsize first confirms that the content exists remotely and
                        // gives its size before the full read starts.
                        var s_Size = await s_RepClient.GetFileContentSize(currentContext, contentId, ticket);
                        // Only the ticket is URL-encoded. Its base64 form may contain characters
                        // such as '+', '/' and '='. Vault name and id need no encoding because
                        // CheckParameters restricted their characters.
                        UrlInfo s_UrlInfo = new UrlInfo() { Url = s_RepSource.BaseUrl + "?command=read&vault=" + vaultName + "&id=" + contentId + "&ticket=" + WebUtility.UrlEncode(ticket) + (s_RepSource.IsCompressed ? "&zip=true" : ""), Source = s_RepSource };
                        return new System.Tuple<bool, UrlInfo, long>(true, s_UrlInfo, s_Size);
                    }
                    catch (Exception excp)
                    {
                        s_pLog.DebugFormat(excp, "Failure finding replication source: {0}", excp.Message);
                    }
                }
            }

            // Not found
            return new System.Tuple<bool, UrlInfo, long>(false, null, -1);
        }

        /// <summary>
        /// Works the same way as ReplicationFindSourceRead, but builds a readpart URL that passes
        /// the requested offset and size on to the source.
        /// </summary>
        private async Task<System.Tuple<bool, UrlInfo, long>> ReplicationFindSourceReadpart(HttpContext currentContext, string vaultName, string contentId, long offset, long size, string ticket)
        {
            // Prepare
            VaultServerConfig.VaultConfig s_VaultSetting = VaultServerConfig.Settings.Vaults[vaultName];

            // Has replication source?
            if (s_VaultSetting.HasReplicationSources)
            {
                // Check if content is available on remote locations
                foreach (VaultServerConfig.ReplicationSource s_RepSource in s_VaultSetting.ReplicationSources)
                {
                    // Remote repository client
                    VaultReplicationClient s_RepClient = new IceVaultServerHttpHandler.VaultReplicationClient(vaultName, s_RepSource);

                    // Call remote vault
                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", s_RepSource.BaseUrl);
                    try
                    {
                        var s_Size = await s_RepClient.GetFileContentSize(currentContext, contentId, ticket);
                        // The size returned alongside is the whole content's size from getsize,
                        // not the part's.
                        UrlInfo s_UrlInfo = new UrlInfo() { Url = s_RepSource.BaseUrl + "?command=readpart&vault=" + vaultName + "&id=" + contentId + "&offset=" + offset.ToString(CultureInfo.InvariantCulture) + "&size=" + size.ToString(CultureInfo.InvariantCulture) + "&ticket=" + WebUtility.UrlEncode(ticket) + (s_RepSource.IsCompressed ? "&zip=true" : ""), Source = s_RepSource };
                        return new System.Tuple<bool, UrlInfo, long>(true, s_UrlInfo, s_Size);
                    }
                    catch (Exception excp)
                    {
                        s_pLog.DebugFormat(excp, "Failure finding replication source: {0}", excp.Message);
                    }
                }
            }

            // Not found
            return new System.Tuple<bool, UrlInfo, long>(false, null, -1);
        }
        /// <summary>
        /// Works the same way as the other two lookups but returns only the remote size, because
        /// getsize needs no follow-up transfer.
        /// </summary>
        internal async Task<System.Tuple<bool, long>> ReplicationFindSourceGetsize(HttpContext currentContext, string vaultName, string contentId, string ticket)
        {
            // Prepare
            VaultServerConfig.VaultConfig s_VaultSetting = VaultServerConfig.Settings.Vaults[vaultName];

            // Has replication source?
            if (s_VaultSetting.HasReplicationSources)
            {
                // Check if content is available on remote locations
                foreach (VaultServerConfig.ReplicationSource s_RepSource in s_VaultSetting.ReplicationSources)
                {
                    // Remote repository client
                    VaultReplicationClient s_RepClient = new IceVaultServerHttpHandler.VaultReplicationClient(vaultName, s_RepSource);

                    // Call remote vault
                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", s_RepSource.BaseUrl);
                    try
                    {
                        var s_Size = await s_RepClient.GetFileContentSize(currentContext, contentId, ticket);
                        return new System.Tuple<bool, long>(true, s_Size);
                    }
                    catch (Exception excp)
                    {
                        s_pLog.DebugFormat(excp, "Failure finding replication source: {0}", excp.Message);
                    }
                }
            }

            // Not found
            return new System.Tuple<bool, long>(false, -1);
        }

        /// <summary>
        /// Copies the input to both a file stream and the client's output stream, flushing the
        /// client side after roughly every FlushSize bytes. There is no size limit: it stops only
        /// when the input ends or when a client abort is seen at a flush point.
        /// </summary>
        private async Task ReplicationCopySwitchAsync(Stream input, Stream output, HttpContext context, Stream contextOutputStream, byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (input == null)
                throw new ArgumentNullException("input");
            if (output == null)
                throw new ArgumentNullException("output");
            if (context == null)
                throw new ArgumentNullException("context");
            if (contextOutputStream == null)
                throw new ArgumentNullException("contextOutputStream");
            if (buffer.Length == 0)
                throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");

            // Copying
            int read;
            var transferStart = DateTime.UtcNow;
            // The flush interval is read from configuration once per copy.
            int flushSize = VaultServerConfig.Settings.FlushSize;
            long totalSize = 0, unflushedSize = 0;
            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                // The file write comes first, so the work file is never behind what the client has
                // received.
                await output.WriteAsync(buffer, 0, read);
                await contextOutputStream.WriteAsync(buffer, 0, read);

                totalSize += read;
                unflushedSize += read;

                if (unflushedSize >= flushSize)
                {
                    // This returns as a normal completion, not as an exception; the caller
                    // checks the abort before it treats the copy as complete.
                    if (context.RequestAborted.IsCancellationRequested)
                        return;
                    await contextOutputStream.FlushAsync().ConfigureAwait(false);
                    unflushedSize = 0;
                }
            }
            // Logged only when the input ends normally. The early return on abort skips it.
            LogTransferPerformance(transferStart, totalSize);
        }
        #endregion
    }
}
