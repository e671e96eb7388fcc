/*
 * Serves a content vault over HTTP as ASP.NET Core middleware. Invoke reads command, vault, id,
 * ticket and key from the query string, checks them against an RSA-signed ticket and runs one
 * branch per command. Stored bytes pass through an ICryptoTransformer chosen by the key parameter:
 * either an AES counter-mode XOR or a no-op. It is addressed by absolute byte position, so any
 * chunk can be transformed on its own. Files sit in a two-level prefix folder layout, and uploads
 * may also pass through a temporary file in start, continue and complete steps. Content missing
 * locally is looked up on configured replication sources through VaultReplicationClient.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Xml;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Linq;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.AspNetCore.Utils;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Http;
using System.Net;


namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware
{
    /// <summary>
    /// Has no instance fields; every value a request needs is built inside Invoke, and the only
    /// shared members are the static logger and the static command list.
    /// </summary>
    public class CryptoVaultServerHttpHandler
    {
        // crypto transform interface and implementations
        public interface ICryptoTransformer
        {
            /// <summary>
            /// Transforms count bytes of buffer, starting at index start, in place. bufferOffset is
            /// the absolute stream position of buffer[0], so buffer[start] belongs to stream
            /// position bufferOffset + start. Callers pass the running position within the stored
            /// content, so a chunk gives the same result whichever request or call handles it.
            /// </summary>
            void TransformBuffer(ulong bufferOffset, byte[] buffer, ulong start, ulong count);
        }

        // implementation of ICryptoTransformer implementing the AES-CTR crypto scheme
        public class AesCryptoTransformer : ICryptoTransformer
        {
            /// <summary>
            /// Passed only because CreateEncryptor takes an IV argument; ECB mode does not use an
            /// IV.
            /// </summary>
            static readonly byte[] s_iv = new byte[16];

            /// <summary>
            /// Raw AES block encryptor in ECB mode without padding. It only ever encrypts single
            /// 16-byte counter blocks, and the resulting key stream is XORed into the data, so
            /// encrypting and decrypting are the same operation.
            /// </summary>
            private ICryptoTransform m_encryptor;
            /// <summary>
            /// Scratch counter block reused by every TransformBuffer call. Make16ByteCounter writes
            /// only its last 8 bytes, so the first 8 keep their initial value. Because this field
            /// and the next one are per-instance scratch space, Invoke builds a new transformer for
            /// each request.
            /// </summary>
            private byte[] m_aCounter = new byte[16];
            /// <summary>
            /// Receives the encrypted counter block, which holds the 16 key-stream bytes for the
            /// block being processed.
            /// </summary>
            private byte[] m_aCounterEncrypted = new byte[16];

            /// <summary>
            /// The length of aesKey selects the AES variant. The key comes from the hex 'key' URL
            /// parameter in Invoke; a length Rijndael does not accept throws here and ends in
            /// Invoke's general 500 handler.
            /// </summary>
            public AesCryptoTransformer(byte[] aesKey)
            {
                Rijndael encryptor = Rijndael.Create();
                encryptor.Mode = CipherMode.ECB;
                encryptor.Padding = PaddingMode.None;
                m_encryptor = encryptor.CreateEncryptor(aesKey, s_iv);
            }

            /// <summary>
            /// Splits the byte range into an optional leading partial block, whole 16-byte blocks
            /// and an optional trailing partial block. For each block it encrypts counter =
            /// position / 16 and XORs in the matching key-stream bytes. Example: bufferOffset 30,
            /// start 0, count 40 covers stream positions 30 to 69. Block 1 supplies key bytes 14
            /// and 15 for buffer[0..1], blocks 2 and 3 cover buffer[2..33], and block 4 supplies
            /// key bytes 0 to 5 for buffer[34..39].
            /// </summary>
            public void TransformBuffer(ulong bufferOffset, byte[] buffer, ulong start, ulong count)
            {
                if (buffer == null) throw new ArgumentNullException("buffer");
                // Only the buffer indices are checked; bufferOffset may be any stream position.
                if (start + count > (ulong)buffer.Length) throw new ArgumentException("The count argument must not exceed the buffer length.", "count");

                var cryptor = this.m_encryptor;
                var counter = m_aCounter;
                var encryptedCounter = m_aCounterEncrypted;

                // pos and stopPos are absolute stream positions; pos - bufferOffset converts a
                // position back to a buffer index.
                ulong pos = bufferOffset + start;
                ulong stopPos = bufferOffset + start + count;

                // Entered only when the range begins inside a block. The pos < stopPos test skips
                // it when count is zero, so an empty range encrypts no block at all.
                if ((pos % 16ul > 0ul) && (pos < stopPos))
                {
                    // need first partial block
                    ulong startOffset = pos % 16ul;
                    // Ends at the block boundary or at the end of the range, whichever comes
                    // first; e.g. pos 30 gives startOffset 14 and at most 2 bytes. If the range
                    // ends inside this same block, pos reaches stopPos here and the two later
                    // steps do nothing.
                    ulong partialLength = Math.Min((16ul - startOffset), count);
                    // The key-stream byte for stream position p is always byte p % 16 of the
                    // encrypted block p / 16, which makes the result independent of how the data
                    // was split into calls.
                    Make16ByteCounter(counter, pos / 16ul);
                    cryptor.TransformBlock(counter, 0, 16, encryptedCounter, 0);
                    XorInPlace(buffer, pos - bufferOffset, encryptedCounter, startOffset, partialLength);
                    pos += partialLength;
                }

                // After the first step pos is either a multiple of 16 or already at stopPos, so
                // each pass handles one whole block aligned to the stream.
                while (pos + 16ul <= stopPos)
                {
                    // next full block
                    Make16ByteCounter(counter, pos / 16ul);
                    cryptor.TransformBlock(counter, 0, 16, encryptedCounter, 0);
                    XorInPlace16(buffer, pos - bufferOffset, encryptedCounter);
                    pos += 16ul;
                }

                // Reached only with pos on a block boundary. The remainder is stopPos % 16 bytes,
                // taken from the start of the key-stream block; e.g. stopPos 70 leaves 6 bytes
                // from block 4.
                if (pos < stopPos)
                {
                    // need last partial block
                    ulong startOffset = 0;
                    ulong partialLength = (bufferOffset + start + count) % 16ul;
                    Make16ByteCounter(counter, pos / 16ul);
                    cryptor.TransformBlock(counter, 0, 16, encryptedCounter, 0);
                    XorInPlace(buffer, pos - bufferOffset, encryptedCounter, startOffset, partialLength);
                }
            }

            /// <summary>
            /// Writes counter big-endian into bytes 8 to 15 of aBytes and leaves bytes 0 to 7
            /// untouched. Example: counter 0x0102 sets aBytes[14] to 0x01, aBytes[15] to 0x02 and
            /// bytes 8 to 13 to zero.
            /// </summary>
            internal static void Make16ByteCounter(byte[] aBytes, ulong counter)
            {
                if (aBytes == null) throw new ArgumentNullException("aBytes");
                if (aBytes.Length != 16) throw new ArgumentException("aBytes size must be exactly 16 byte.", "aBytes");
                for (int ii = 0; ii < 8; ii++)
                {
                    aBytes[15 - ii] = (byte)(counter & 0xfful);
                    counter = counter >> 8;
                }
            }

            /// <summary>
            /// XORs exactly one block of mask into buffer at the buffer index offset;
            /// TransformBuffer only calls it when offset + 16 lies within the checked range.
            /// </summary>
            internal static void XorInPlace16(byte[] buffer, ulong offset, byte[] mask)
            {
                for (ulong ii = 0; ii < 16; ii++)
                {
                    buffer[(offset) + ii] = (byte)(mask[ii] ^ buffer[(offset) + ii]);
                }
            }

            /// <summary>
            /// General form used for partial blocks. It XORs count mask bytes, starting at
            /// maskOffset, into buffer starting at bufferOffset; here bufferOffset is a buffer
            /// index, not a stream position.
            /// </summary>
            internal static void XorInPlace(byte[] buffer, ulong bufferOffset, byte[] mask, ulong maskOffset, ulong count)
            {
                for (ulong ii = 0; ii < count; ii++)
                {
                    buffer[bufferOffset + ii] = (byte)(mask[maskOffset + ii] ^ buffer[bufferOffset + ii]);
                }
            }
        }

        // no-op implementation of the ICryptoTransformer interface (for the "nocrypt" scheme)
        public class NopCryptoTransformer : ICryptoTransformer
        {
            /// <summary>
            /// Used when the key parameter is 'nocrypt', so bytes are stored and returned
            /// unchanged. Replication requests always query remote sources with this key, so they
            /// receive the bytes exactly as the source stores them.
            /// </summary>
            public void TransformBuffer(ulong bufferOffset, byte[] buffer, ulong start, ulong count) { }
        }


        // types and methods for internal replication on other vault sources
        private class UrlInfo
        {
            /// <summary>
            /// Complete query URL for the read or readpart request on the chosen source, built by a
            /// ReplicationFindSource method.
            /// </summary>
            public string Url;
            /// <summary>
            /// The source the URL points to. It is needed again for its pooled HTTP client and for
            /// its IsCompressed flag.
            /// </summary>
            public VaultServerConfig.ReplicationSource Source;
        }

        /// <summary>
        /// Talks to one replication source on behalf of one vault. It only wraps HTTP calls and
        /// error reporting and keeps no response state between calls.
        /// </summary>
        private class VaultReplicationClient
        {
            /// <summary>
            /// Callback that reads a response after ProcessRequest has checked it. It runs before
            /// the response is disposed, so it must consume the body completely inside.
            /// </summary>
            public delegate Task ResponseAction(HttpResponseMessage response);

            private string m_vaultName;
            private VaultServerConfig.ReplicationSource m_pSource;


            public VaultReplicationClient(string vaultName, VaultServerConfig.ReplicationSource pSource)
            {
                m_vaultName = vaultName;
                m_pSource = pSource;
            }

            // issues a getsize command against the active replication source
            public async Task<long> GetFileContentSize(HttpContext currentContext, string contentUuid, string ticket)
            {
                // Returns the size from the remote ice_size header. The request forwards the
                // caller's ticket and uses key=nocrypt, since a size does not depend on the key.
                // Any failure surfaces as an exception, including a refused status, a missing
                // header or a non-numeric value. The ReplicationFindSource methods treat such an
                // exception as the content not being on that source.
                ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
                ExceptionUtils.CheckParamNotNull("ticket", ticket, true);

                s_pLog.DebugFormat("VaultReplicationClient.GetFileContentSize: [Vault={0}] [UUID={1}]", m_vaultName, contentUuid);

                // Keeps -1 only if the callback never runs, and ProcessRequest throws before that
                // can happen.
                long size = -1;
                string uri = this.m_pSource.BaseUrl +
                    "?command=getsize" +
                    "&vault=" + this.m_vaultName +
                    "&id=" + contentUuid +
                    "&key=nocrypt" +
                    "&ticket=" + WebUtility.UrlEncode(ticket);

                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
                {
                    // copy the ice_replocs header value from the current context, add our local location
                    this.CheckAndUpdateAntiCycleHeader(currentContext.Request.Headers, request.Headers);

                    // send and process the request
                    await this.ProcessRequest(request, "getsize", 200, async (HttpResponseMessage response) =>
                    {
                        // Runs inside ProcessRequest after the status and ice_status checks. The
                        // value is parsed with the invariant culture, matching how Invoke writes
                        // ice_size.
                        size = long.Parse(this.GetRequiredHeader(response, "getsize", "ice_size"), System.Globalization.CultureInfo.InvariantCulture);
                        await Task.CompletedTask;
                        return;
                    });
                }

                return size;
            }

            /// <summary>
            /// Keeps replication requests from looping between servers. ice_replocs holds the CSV
            /// list of location ids the request has already passed. If this vault's configured
            /// location is in the incoming list the call fails; otherwise the location is appended
            /// and sent on. Example: incoming 'A,B' with local location 'C' sends 'A,B,C', while
            /// local location 'B' throws.
            /// </summary>
            private void CheckAndUpdateAntiCycleHeader(IHeaderDictionary contextHeaders, HttpRequestHeaders requestHeaders)
            {
                string headerValue = "";
                // Read from the incoming client request, so the list grows by one location per
                // server the request passes through.
                if (contextHeaders.TryGetValue("ice_replocs", out var hValue))
                {
                    headerValue = (string)hValue;
                }

                List<string> listLocIds = new List<string>(RaltaDor.IceNet.CoreImpl.Base.CsvReader.Split(headerValue));
                string locationId = XmlConfigBase<VaultServerConfig>.Settings.Vaults[this.m_vaultName].Location;
                // The exception thrown here propagates out of GetFileContentSize, so the
                // ReplicationFindSource methods skip this source like any other failing one.
                if (listLocIds.Contains(locationId))
                {
                    // cycle detected -> abort
                    ThrowVaultProtocolException("getsize", "Replication cycle on location [" + locationId + "].");
                }

                listLocIds.Add(locationId);
                requestHeaders.Add("ice_replocs", RaltaDor.IceNet.CoreImpl.Base.CsvWriter.ToCsvRow(listLocIds.ToArray()));
            }

            // sends a request and performs standard status and header checks
            public async Task ProcessRequest(HttpRequestMessage request, string command, int expectedStatus, ResponseAction dResponseAction)
            {
                // Sends the request with the pooled HttpClient for this vault and source. It then
                // requires the expected status code and an ice_status header of exactly 'ok'
                // before handing the response to dResponseAction. Either failure reads the error
                // XML from the body and throws VaultProtocolException. Only HttpRequestException
                // is caught and rewrapped; exceptions from the checks or the callback pass through
                // unchanged.
                try
                {
                    // The response is disposed when this block ends, which happens right after the
                    // callback returns.
                    using (HttpResponseMessage response = await HttpClientPool.GetHttpClient(this.m_vaultName, this.m_pSource).SendAsync(request).ConfigureAwait(false))
                    {
                        // Checked before ice_status, so that for example a 404 reports the status
                        // mismatch rather than a missing header.
                        if ((int)response.StatusCode != expectedStatus)
                        {
                            var detTuple = await this.TryGetMessageDetailsFromResponse(response).ConfigureAwait(false);
                            if (detTuple.Item1)
                            {
                                this.ThrowVaultProtocolException(command, "Received status code [" + ((int)response.StatusCode).ToString() + "], expected [" + expectedStatus.ToString() + "]: " + detTuple.Item2, detTuple.Item3);
                            }
                            else
                            {
                                this.ThrowVaultProtocolException(command, "Received status code [" + ((int)response.StatusCode).ToString() + "], expected [" + expectedStatus.ToString() + "]. Unable to retrieve further details.");
                            }
                        }

                        IEnumerable<string> statVal;
                        string resultStatus = "";
                        if (response.Headers.TryGetValues("ice_status", out statVal))
                        {
                            resultStatus = statVal.First();
                        }
                        // A missing header leaves resultStatus empty, which counts as a failure
                        // just like any value other than 'ok'.
                        if (resultStatus != "ok")
                        {
                            var detTuple = await this.TryGetMessageDetailsFromResponse(response).ConfigureAwait(false);
                            if (detTuple.Item1)
                            {
                                this.ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]: " + detTuple.Item2, detTuple.Item3);
                            }
                            else
                            {
                                this.ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]. Unable to retrieve further details.");
                            }
                        }

                        // Runs inside the using block, so the callback still has an open response
                        // body to read.
                        await dResponseAction(response).ConfigureAwait(false);

                        return;     // <=== done!
                    }
                }
                catch (HttpRequestException htrExc)
                {
                    // Communication failures, such as an unreachable source, become
                    // VaultProtocolException. When they escape to Invoke they are answered as a
                    // replication client error rather than a general error.
                    this.ThrowVaultProtocolException(command, "A HttpRequestException (communication failure) occured: " + ExceptionUtils.GetCompleteMessage(htrExc), htrExc);
                }

                // Not reached after the catch, because ThrowVaultProtocolException always throws.
                return;
            }

            /// <summary>
            /// Returns the first value of a response header, or throws VaultProtocolException
            /// naming the command; the return after the throw never yields an empty value.
            /// </summary>
            private string GetRequiredHeader(HttpResponseMessage response, string command, string name)
            {
                string value = "";
                if (response.Headers.TryGetValues(name, out var hdrValue))
                {
                    value = hdrValue.First();
                }
                else
                {
                    this.ThrowVaultProtocolException(command, "Required response header [" + name + "] value not found.");
                }
                return value;
            }

            /// <summary>
            /// Reads the iceVaultError document that CreateResponseXml produces on the remote side
            /// and returns (success, message, details). It never throws. A non-XML body, or a
            /// document without message or details elements, makes InnerText fail on a null node.
            /// Such cases yield success false with texts built from the exception message.
            /// </summary>
            private async Task<Tuple<bool, string, string>> TryGetMessageDetailsFromResponse(HttpResponseMessage response)
            {
                string message = "";
                string details = "";
                bool success = false;
                try
                {
                    using (System.IO.Stream stmXml = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        XmlDocument doc = XmlUtils.LoadSafeDocument(stmXml);
                        XmlNode nodeMessage = doc.SelectSingleNode("iceVaultError/message");
                        XmlNode nodeDetails = doc.SelectSingleNode("iceVaultError/details");
                        message = nodeMessage.InnerText;
                        details = nodeDetails.InnerText;
                        success = true;
                    }
                }
                catch (Exception ex)    // note: this handler must survive all errors!
                {
                    message = "Unable to retrieve error message: " + ex.Message;
                    details = "Unable to retrieve error details: " + ex.Message;
                }

                return Tuple.Create<bool, string, string>(success, message, details);
            }

            /// <summary>
            /// This overload and the two that follow only supply empty details or a null inner
            /// exception to the four-argument form, which always throws.
            /// </summary>
            private void ThrowVaultProtocolException(string command, string message)
            {
                this.ThrowVaultProtocolException(command, message, "", null);
            }

            private void ThrowVaultProtocolException(string command, string message, string details)
            {
                this.ThrowVaultProtocolException(command, message, details, null);
            }

            private void ThrowVaultProtocolException(string command, string message, Exception innerException)
            {
                this.ThrowVaultProtocolException(command, message, "", innerException);
            }

            /// <summary>
            /// Logs the composed message at error level and the details and inner exception at
            /// debug level. It then throws VaultProtocolException carrying the vault name; Invoke
            /// catches it and answers 500 with the message.
            /// </summary>
            private void ThrowVaultProtocolException(string command, string message, string details, Exception innerException)
            {
                string detErrMsg = $"IceNetVaultProtocol [Vault={this.m_vaultName}] error processing [{command}] command: {message}";
                CryptoVaultServerHttpHandler.s_pLog.ErrorFormat(detErrMsg);
                CryptoVaultServerHttpHandler.s_pLog.DebugFormat("--- Error details: {0}", details);
                if (innerException != null)
                {
                    CryptoVaultServerHttpHandler.s_pLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);
                }
                throw new VaultProtocolException(this.m_vaultName, detErrMsg, details, innerException);
            }

        }


        // the custom logger of this class
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.vs");

        // the vault protocol commands supported by this implementation
        private static readonly string[] s_aCommands = new string[] {
            "create", "create-start", "create-continue", "create-complete", "create-cancel",
            "append", "delete", "read", "readpart", "getsize", "list" };


        /// <summary>
        /// The next delegate is not stored, so Invoke never passes a request further down the
        /// pipeline; every request ends here.
        /// </summary>
        public CryptoVaultServerHttpHandler(RequestDelegate next) { }


        // the RequestDelegate invokation method of the .NET middleware
        public async Task Invoke(HttpContext pContext)
        {
            // serve the default user interface stylesheet if 'stylesheet' is a parameter in the URL
            if (pContext.Request.ContainsNamelessUrlParameterValue("stylesheet"))
            {
                // The stylesheet is served before the configuration is read. This way the
                // xml-stylesheet reference in error documents from CreateResponseXml still
                // resolves when reading the configuration fails.
                byte[] styleData = null;
                using (Stream styleStream = this.GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.AspNetCore.VaultServer.Resources.BrowserStylesheet.xslt"))
                {
                    styleData = new byte[styleStream.Length];
                    styleStream.Read(styleData, 0, (int)styleStream.Length);
                }
                pContext.Response.ContentType = "text/xsl";
                await pContext.Response.Body.WriteAsync(styleData, 0, styleData.Length);
                return;      // <=== done!
            }

            // make sure that the configuration is available
            VaultServerConfig appSettings;
            // Reading Settings may throw; such a failure is answered with a 500 error document
            // instead of an unhandled exception.
            try
            {
                appSettings = XmlConfigBase<VaultServerConfig>.Settings;
            }
            catch (Exception ex)
            {
                await this.ProcessError(pContext, StatusCodes.Status500InternalServerError, string.Format("Vault Service general error: {0}", ex.Message), ex);
                return;     // <=== abort
            }

            // Logs each request only when the LogHttp setting is on and debug level is enabled.
            if (XmlConfigBase<VaultServerConfig>.Settings.LogHttp && s_pLog.IsDebugEnabled)
            {
                s_pLog.DebugFormat("HTTP request: method=[{0}], url=[{1}]", pContext.Request.Method, Microsoft.AspNetCore.Http.Extensions.UriHelper.GetEncodedUrl(pContext.Request));
            }

            // Handled before any parameter or ticket check, so preflight requests need no query
            // parameters.
            if (string.Equals(pContext.Request.Method, "OPTIONS", StringComparison.InvariantCultureIgnoreCase))
            {
                // this is a CORS preflight check -> skip request and return 200/OK (HTTP header CORS policies are enforced by middleware)
                s_pLog.Debug("Skipping OPTIONS request.");
                return;     // <=== done!
            }

            if (pContext.Request.ContainsNamelessUrlParameterValue("version"))
            {
                // provide version info, if 'version' is a parameter in the URL
                pContext.Response.ContentType = "text/plain";
                // Like ping and fwauth, this branch runs before the parameter and ticket checks,
                // so it answers without any ticket.
                await pContext.Response.WriteAsync("ice.NET Vault Server version " + ReflectionUtils.AssemblyFileVersion<IceVaultServerHttpHandler>.VersionWithBuildDate + "\n");
                await pContext.Response.WriteAsync("Copyright (c) Example Vendor. All rights reserved.\n");
                return;     // <=== done!
            }

            if (pContext.Request.ContainsNamelessUrlParameterValue("ping"))
            {
                // provide an "ok" response, if 'ping' is a parameter in the URL (no validation done)
                pContext.Response.StatusCode = 200; // ==> OK
                // Sets ice_status as for a successful command, without touching any vault or file.
                pContext.Response.Headers.Append("ice_status", "ok");
                pContext.Response.ContentType = "text/plain";
                await pContext.Response.WriteAsync("[OK]\n");
                return;     // <=== done!
            }

            if (pContext.Request.ContainsNamelessUrlParameterValue("fwauth"))
            {
                // provide the authentication page (HTML)
                string strHtmlContent = ReflectionUtils.GetTextResource(this.GetType().Assembly, "RaltaDor.IceNet.AspNetCore.VaultServer.Resources.FwAuth.html");
                // An empty cookie name is only logged; the page is still served, with the
                // placeholder replaced by that empty value.
                string cookieName = RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<FirewallConfig>.Settings.AuthCookieName;
                if (string.IsNullOrWhiteSpace(cookieName))
                {
                    s_pLog.Warn("Firewall configuration settings error: authentication cookie name is empty.");
                }
                strHtmlContent = strHtmlContent.Replace("${FW_AUTH_COOKIE_NAME}", cookieName);
                pContext.Response.ContentType = "text/html";
                await pContext.Response.WriteAsync(strHtmlContent);
                return;     // <=== done!
            }

            // process request and provide vault data, including internal vault replication processing
            try
            {
                // check standard URL parameters
                string command = (string)pContext.Request.Query["command"];
                string vaultName = (string)pContext.Request.Query["vault"];
                string contentId = (string)pContext.Request.Query["id"];        // aka [content-uuid], DMR [file id]
                string ticket = (string)pContext.Request.Query["ticket"];      // aka [content-storage-id], DMR [ticket]
                // Checks the presence and format of all four values and that the vault is
                // configured. This must run before anything else uses them, because the path
                // helpers later take substrings of contentId and index the vault configuration by
                // vaultName.
                this.CheckParameters(command, vaultName, contentId, ticket);

                // Logs only the ticket length, so the signed ticket itself stays out of the log.
                s_pLog.DebugFormat("Processing request: command=[{0}], vault=[{1}], id=[{2}], ticket.length=[{3}]...", command, vaultName, contentId, ticket.Length);


                // parse and check "Crypto Vault"-specific URL parameters
                string keyHex = (string)pContext.Request.Query["key"];
                // Every command requires the key parameter, including list, getsize and delete,
                // which never transform content.
                if (string.IsNullOrEmpty(keyHex))
                {
                    throw new VaultParameterException("CryptoVaultServerHttpHandler error: URL param [key] is required for Crypto Vaults.", "key");
                }

                // build data transformer
                ICryptoTransformer transform;
                // 'nocrypt' is matched case-insensitively. Any other value must be hex text for
                // CollectionUtils.ConvertFromHexString; an invalid value fails there or in the AES
                // constructor and ends in the general 500 handler.
                if (string.Equals(keyHex, "nocrypt", StringComparison.OrdinalIgnoreCase))
                {
                    transform = new NopCryptoTransformer();
                }
                else
                {
                    byte[] aesKey = CollectionUtils.ConvertFromHexString(keyHex);
                    transform = new AesCryptoTransformer(aesKey);
                }

                // call respective action
                if (string.Equals(command, "create"))
                {
                    // One-shot upload: the whole body becomes the final file in a single POST
                    // request. Content that already exists is refused with 403 rather than
                    // overwritten.
                    this.CheckHttpMethod(pContext.Request, "POST");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    // With zip=true the request body is gzip and is decompressed before the
                    // transform. The stored bytes are therefore always the transformed plain
                    // content, never compressed data.
                    bool isZipped = this.IsZipped(pContext.Request);

                    // Creates the prefix folders as a side effect, even when the file turns out to
                    // exist already.
                    string filePath = this.EnsureDirectory(vaultName, contentId);
                    if (File.Exists(filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status403Forbidden, string.Format("Vault Service error processing [{0}] command: File content [{1}] already exists.", command, contentId));
                    }
                    else
                    {
                        if (!isZipped)
                        {
                            Stream fileOutputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                // Crypto offset 0, because the new file starts at stream position
                                // 0. The buffer size comes from the BufferSize setting, and a
                                // value of 0 makes CopyAsync throw.
                                await this.CopyAsync(transform, 0, pContext.Request.Body, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            Stream fileOutputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                GZipStream gzipFileOutputStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress);
                                await using (gzipFileOutputStream.ConfigureAwait(false))
                                {
                                    await this.CopyAsync(transform, 0, gzipFileOutputStream, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                                    gzipFileOutputStream.Close();
                                }
                            }
                        }

                        // Success is signalled by status 201 and ice_status alone; no response
                        // body is written.
                        pContext.Response.StatusCode = StatusCodes.Status201Created;
                        pContext.Response.Headers.Append("ice_status", "ok");
                    }
                }
                else if (string.Equals(command, "create-start"))
                {
                    // First step of a chunked upload. The first chunk goes to a temporary '.crt'
                    // file beside the final path. Continue and complete find it in the same prefix
                    // folders, because contentId and contentId + '.crt' share their first four
                    // characters.
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    bool isZipped = this.IsZipped(pContext.Request);

                    string filePath = this.EnsureDirectory(vaultName, contentId);
                    // Refused if the final file exists, and below also if an upload for this id is
                    // already in progress.
                    if (File.Exists(filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status403Forbidden, string.Format("Vault Service error processing [{0}] command: File content [{1}] already exists.", command, contentId));
                    }
                    else
                    {
                        string filePathTemp = filePath + ".crt";
                        if (File.Exists(filePathTemp))
                        {
                            await this.ProcessError(pContext, StatusCodes.Status403Forbidden, string.Format("Vault Service error processing [{0}] command: Temporary file content [{1}] already exists.", command, contentId));
                        }
                        else
                        {
                            if (!isZipped)
                            {
                                Stream fileOutputStream = new FileStream(filePathTemp, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true);
                                await using (fileOutputStream.ConfigureAwait(false))
                                {
                                    // Offset 0 as in create; the temporary file holds the
                                    // transformed bytes exactly as the final file will.
                                    await this.CopyAsync(transform, 0, pContext.Request.Body, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                Stream fileOutputStream = new FileStream(filePathTemp, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true);
                                await using (fileOutputStream.ConfigureAwait(false))
                                {
                                    GZipStream gzipFileOutputStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress);
                                    await using (gzipFileOutputStream.ConfigureAwait(false))
                                    {
                                        await this.CopyAsync(transform, 0, gzipFileOutputStream, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                                        gzipFileOutputStream.Close();
                                    }
                                }
                            }

                            pContext.Response.StatusCode = 200; // => OK
                            pContext.Response.Headers.Add("ice_status", "ok");
                        }
                    }
                }
                else if (string.Equals(command, "create-continue"))
                {
                    // Appends one more chunk to the temporary file of an upload begun by
                    // create-start; answers 404 if no such upload exists.
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    bool isZipped = this.IsZipped(pContext.Request);

                    string storageIdTemp = contentId + ".crt";
                    string filePathTemp;
                    if (!this.GetFilePath(vaultName, storageIdTemp, out filePathTemp))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: Temporary file content [{1}] not found.", command, contentId));
                    }
                    else
                    {
                        long offset;
                        // The optional offset lets the client state how many bytes it believes are
                        // stored. A mismatch, such as one caused by a lost or repeated chunk,
                        // aborts with 400 before anything is appended. Without the parameter the
                        // chunk is appended unconditionally.
                        if (this.TryGetParameter(pContext.Request, "offset", out offset))
                        {
                            long currentStoredSize = this.GetFileSize(filePathTemp, contentId, command);
                            if (currentStoredSize != offset)
                            {
                                await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service error processing [{0}] command: Temporary file content [{1}] initial stored size [{2}] does not match expected offset [{3}].", command, contentId, currentStoredSize, offset));
                                return;     // <=== abort
                            }
                        }

                        FileInfo fileInfo = new FileInfo(filePathTemp);
                        // The current length is the stream position of the first appended byte and
                        // serves as the crypto offset, so the key stream continues where the
                        // previous chunk stopped. Example: a temporary file of 1000 bytes makes
                        // the new chunk start in counter block 62 at key byte 8.
                        long offsetLength = fileInfo.Length;

                        if (!isZipped)
                        {
                            Stream fileOutputStream = new FileStream(filePathTemp, FileMode.Append);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                await this.CopyAsync(transform, offsetLength, pContext.Request.Body, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            Stream fileOutputStream = new FileStream(filePathTemp, FileMode.Append);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                GZipStream gzipFileOutputStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress);
                                await using (gzipFileOutputStream.ConfigureAwait(false))
                                {
                                    await this.CopyAsync(transform, offsetLength, gzipFileOutputStream, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                                    gzipFileOutputStream.Close();
                                }
                            }
                        }

                        pContext.Response.StatusCode = 200; // => OK
                        pContext.Response.Headers.Add("ice_status", "ok");
                    }
                }
                else if (string.Equals(command, "create-complete"))
                {
                    // Final step of a chunked upload. After the optional offset check the
                    // temporary file is renamed to the final path, and no request body is read. If
                    // a final file already exists the request is refused with 403 and the
                    // temporary file is left in place.
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    bool isZipped = this.IsZipped(pContext.Request);

                    string filePath = this.EnsureDirectory(vaultName, contentId);
                    if (File.Exists(filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status403Forbidden, string.Format("Vault Service error processing [{0}] command: File content [{1}] already exists.", command, contentId));
                    }
                    else
                    {
                        string storageIdTemp = contentId + ".crt";
                        string filePathTemp;
                        if (!this.GetFilePath(vaultName, storageIdTemp, out filePathTemp))
                        {
                            await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: Temporary file content [{1}] not found.", command, contentId));
                        }
                        else
                        {
                            long offset;
                            if (this.TryGetParameter(pContext.Request, "offset", out offset))
                            {
                                long currentStoredSize = this.GetFileSize(filePathTemp, contentId, command);
                                if (currentStoredSize != offset)
                                {
                                    await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service error processing [{0}] command: Temporary file content [{1}] initial stored size [{2}] does not match expected offset [{3}].", command, contentId, currentStoredSize, offset));
                                    return;     // <=== abort
                                }
                            }

                            // The final path comes into existence only here, once every chunk has
                            // been stored.
                            File.Move(filePathTemp, filePath);

                            pContext.Response.StatusCode = 200; // => OK
                            pContext.Response.Headers.Add("ice_status", "ok");
                        }
                    }
                }
                else if (string.Equals(command, "create-cancel"))
                {
                    // Discards an unfinished upload. An already completed file is refused with 403
                    // and kept. A missing temporary file is not an error, so a repeated cancel
                    // still answers 200.
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    string filePath = this.EnsureDirectory(vaultName, contentId);
                    if (File.Exists(filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status403Forbidden, string.Format("Vault Service error processing [{0}] command: File content [{1}] is already complete.", command, contentId));
                    }
                    else
                    {
                        string storageIdTemp = contentId + ".crt";
                        string filePathTemp;
                        if (this.GetFilePath(vaultName, storageIdTemp, out filePathTemp))
                        {
                            File.Delete(filePathTemp);
                        }
                        pContext.Response.StatusCode = 200; // => OK
                        pContext.Response.Headers.Add("ice_status", "ok");
                    }
                }
                else if (string.Equals(command, "append"))
                {
                    // Appends to a finished file, with the same optional offset check and
                    // position-based crypto offset as create-continue, but it needs the write
                    // permission instead of create.
                    this.CheckHttpMethod(pContext.Request, "POST");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    bool isZipped = this.IsZipped(pContext.Request);

                    string filePath;
                    if (!this.GetFilePath(vaultName, contentId, out filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: File content [{1}] not found.", command, contentId));
                    }
                    else
                    {
                        long offset;
                        if (this.TryGetParameter(pContext.Request, "offset", out offset))
                        {
                            long currentStoredSize = this.GetFileSize(filePath, contentId, command);
                            if (currentStoredSize != offset)
                            {
                                await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service error processing [{0}] command: File content [{1}] initial stored size [{2}] does not match expected offset [{3}].", command, contentId, currentStoredSize, offset));
                                return;     // <=== abort
                            }
                        }

                        FileInfo fileInfo = new FileInfo(filePath);
                        long offsetLength = fileInfo.Length;

                        if (!isZipped)
                        {
                            Stream fileOutputStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, true);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                await this.CopyAsync(transform, offsetLength, pContext.Request.Body, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            Stream fileOutputStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, true);
                            await using (fileOutputStream.ConfigureAwait(false))
                            {
                                GZipStream gzipFileOutputStream = new GZipStream(pContext.Request.Body, CompressionMode.Decompress);
                                await using (gzipFileOutputStream.ConfigureAwait(false))
                                {
                                    await this.CopyAsync(transform, offsetLength, gzipFileOutputStream, fileOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]).ConfigureAwait(false);
                                    gzipFileOutputStream.Close();
                                }
                            }
                        }

                        pContext.Response.StatusCode = 200; // => OK
                        pContext.Response.Headers.Append("ice_status", "ok");
                    }
                }
                else if (string.Equals(command, "delete"))
                {
                    // Only local files are considered; content that exists only on a replication
                    // source answers 404.
                    this.CheckHttpMethod(pContext.Request, "POST");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    string filePath;
                    if (!this.GetFilePath(vaultName, contentId, out filePath))
                    {
                        await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: File content [{1}] not found.", command, contentId));
                    }
                    else
                    {
                        // With SkipDelete set for the vault the file is kept, yet the client still
                        // receives 200 and ice_status ok, so both outcomes look the same from
                        // outside.
                        if (!XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].SkipDelete)
                        {
                            File.Delete(filePath);
                        }
                        else
                        {
                            s_pLog.InfoFormat("Deleting file content [{0}] skipped due to configuration.", contentId);
                        }
                        pContext.Response.StatusCode = 200; // => OK
                        pContext.Response.Headers.Append("ice_status", "ok");
                    }
                }
                else if (string.Equals(command, "read"))
                {
                    // retrieve additional URL parameters for 'read' command
                    this.CheckHttpMethod(pContext.Request, "GET");
                    // The optional parameters mime, file and disp only shape the response headers;
                    // they do not affect which content is read.
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    string mime = (string)pContext.Request.Query["mime"];
                    if (mime == null) mime = "application/octet-stream";
                    string mimeType = mime;

                    string file = (string)pContext.Request.Query["file"];
                    if (file == null) file = contentId;
                    string fileName = file;

                    string disp = (string)pContext.Request.Query["disp"];
                    if (disp == null) disp = "attachment";
                    string contDisp = disp;

                    // assert that mime-type value does not have a scripting context
                    mimeType = HttpUtils.GetSafeMimeTypeValue(mimeType);

                    // check if compressed transfer is requested
                    bool isZipped = this.IsZipped(pContext.Request);

                    // look for file content locally or in replication sources
                    UrlInfo replicationSourceUrl = null;
                    long replicationContentSize = -1;
                    string filePath;
                    // When the file is not local, GetFilePath still leaves filePath set to the
                    // nested layout path. ReplicationRead then uses that path as the target for
                    // the fetched copy.
                    if (!this.GetFilePath(vaultName, contentId, out filePath))
                    {
                        // Only probes the sources with getsize; the actual read from the chosen
                        // source happens afterwards in ReplicationRead.
                        var resultTuple = await this.ReplicationFindSourceRead(pContext, vaultName, contentId, ticket);
                        if (resultTuple.Item1)
                        {
                            replicationSourceUrl = resultTuple.Item2;
                            replicationContentSize = resultTuple.Item3;
                        }
                        else
                        {
                            await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: File content [{1}] not found.", command, contentId));
                            return;     // <=== abort
                        }
                    }

                    if (replicationSourceUrl != null)
                    {
                        // process replication source read command
                        await this.ReplicationRead(transform, pContext, vaultName, contentId, filePath, replicationSourceUrl, replicationContentSize, isZipped, mimeType, fileName, contDisp);
                    }
                    else
                    {
                        // process local read command
                        FileInfo fileInfo = new FileInfo(filePath);
                        // The length is taken before the stream is opened and passed to CopyAsync
                        // as a limit, so the body never exceeds the Content-Length announced
                        // below.
                        long transferSize = fileInfo.Length;

                        Stream fileInputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true);
                        await using (fileInputStream.ConfigureAwait(false))
                        {
                            if (isZipped)
                            {
                                // With zip=true the response is gzip, and its content type
                                // replaces any requested mime value.
                                mimeType = "application/x-gzip";
                            }

                            s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);

                            // configure response
                            pContext.Response.StatusCode = StatusCodes.Status200OK;
                            pContext.Response.Headers.Append("ice_status", "ok");
                            // ice_size always reports the stored length, even when the body is
                            // compressed and its actual length differs.
                            pContext.Response.Headers.Append("ice_size", transferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));

                            pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue(contDisp, file));

                            if (!isZipped)
                            {
                                // always add 'Content-Size' if not zipped due to .NET bug (https://github.com/dotnet/corefx/issues/12706)
                                pContext.Response.Headers.Append("Content-Length", transferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            pContext.Response.ContentType = mimeType;

                            if (!isZipped)
                            {
                                // Crypto offset 0, because the whole file is sent from its first
                                // byte; the transform turns the stored bytes back into the
                                // uploaded content.
                                await this.CopyAsync(transform, 0, fileInputStream, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize], transferSize).ConfigureAwait(false);
                            }
                            else
                            {
                                // Disposing the GZipStream at the end of the using block completes
                                // the gzip data written to the response.
                                GZipStream gzipOutputStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress);
                                await using (gzipOutputStream.ConfigureAwait(false))
                                {
                                    await this.CopyAsync(transform, 0, fileInputStream, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                }
                            }

                        }
                    }
                }
                else if (string.Equals(command, "readpart"))
                {
                    // retrieve additional URL parameters for 'readpart' command
                    this.CheckHttpMethod(pContext.Request, "GET");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    // offset and size are required here. A missing or non-numeric value makes
                    // long.Parse throw, which ends in the general 500 handler rather than a 400.
                    long offset = long.Parse((string)pContext.Request.Query["offset"], System.Globalization.CultureInfo.InvariantCulture);
                    long size = long.Parse((string)pContext.Request.Query["size"], System.Globalization.CultureInfo.InvariantCulture);

                    // check if compressed transfer is requested
                    bool isZipped = this.IsZipped(pContext.Request);

                    // look for file content locally or in replication sources
                    UrlInfo replicationSourceUrl = null;
                    long replicationContentSize = -1;
                    string filePath;
                    if (!this.GetFilePath(vaultName, contentId, out filePath))
                    {
                        var resultTuple = await this.ReplicationFindSourceReadpart(pContext, vaultName, contentId, offset, size, ticket);
                        if (resultTuple.Item1)
                        {
                            replicationSourceUrl = resultTuple.Item2;
                            replicationContentSize = resultTuple.Item3;
                        }
                        else
                        {
                            await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: File content [{1}] not found.", command, contentId));
                            return;     // <=== abort
                        }
                    }

                    if (replicationSourceUrl != null)
                    {
                        // process replication source readpart command
                        await this.ReplicationReadpart(transform, pContext, vaultName, contentId, offset, size, filePath, replicationSourceUrl, replicationContentSize, isZipped);
                    }
                    else
                    {
                        // process local read command
                        FileInfo fileInfo = new FileInfo(filePath);
                        // A positive size is capped at the bytes left after offset; zero or a
                        // negative size such as -1 means the rest of the file. Example: length
                        // 1000 and offset 200 give 500 for size 500, 800 for size 900, and 800 for
                        // size -1.
                        long transferSize = (size > 0) ? Math.Min(size, (fileInfo.Length - offset)) : (fileInfo.Length - offset);  // '-1' indicates read to the end
                        s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);

                        using (var fileInputStream = File.OpenRead(filePath))
                        {
                            // The same offset is passed to CopyAsync as the crypto offset, because
                            // the stored byte at that position was transformed with the key stream
                            // of that position.
                            fileInputStream.Seek(offset, SeekOrigin.Begin);

                            string mimeType = "application/octet-stream";
                            if (isZipped)
                            {
                                mimeType = "application/x-gzip";
                            }

                            // configure response
                            pContext.Response.StatusCode = StatusCodes.Status200OK;
                            pContext.Response.Headers.Append("ice_status", "ok");
                            // ice_size carries the length of the whole stored file, not of the
                            // part; the part length appears only in Content-Length.
                            pContext.Response.Headers.Append("ice_size", fileInputStream.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));

                            pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", contentId));

                            if (!isZipped)
                            {
                                // always add 'Content-Size' if not zipped due to .NET bug (https://github.com/dotnet/corefx/issues/12706)
                                pContext.Response.Headers.Append("Content-Length", transferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            pContext.Response.ContentType = mimeType;

                            if (!isZipped)
                            {
                                await this.CopyAsync(transform, offset, fileInputStream, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize], transferSize).ConfigureAwait(false);
                            }
                            else
                            {
                                GZipStream gzipOutputStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress);
                                await using (gzipOutputStream.ConfigureAwait(false))
                                {
                                    await this.CopyAsync(transform, offset, fileInputStream, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize], transferSize).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                }
                else if (string.Equals(command, "getsize"))
                {
                    // Unlike read, a replicated size is only reported, not cached; the ice_repl
                    // header marks a value that came from a replication source.
                    this.CheckHttpMethod(pContext.Request, "GET");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    // look for file content locally or in replication sources (internal vault replication)
                    long isReplSize = -1;
                    string filePath;
                    if (!this.GetFilePath(vaultName, contentId, out filePath))
                    {
                        var resultTuple = await this.ReplicationFindSourceGetsize(pContext, vaultName, contentId, ticket);
                        if (resultTuple.Item1)
                        {
                            isReplSize = resultTuple.Item2;
                        }
                        else
                        {
                            await this.ProcessError(pContext, StatusCodes.Status404NotFound, string.Format("Vault Service error processing [{0}] command: File content [{1}] not found.", command, contentId));
                            return;     // <=== abort
                        }
                    }

                    long transferSize = -1;
                    // isReplSize stays -1 in the local case and is replaced by a replication
                    // result otherwise, so this test and the later one pick the replication
                    // branch.
                    if (isReplSize >= 0)
                    {
                        // this is a replication result
                        transferSize = isReplSize;
                    }
                    else
                    {
                        // get size from local disk
                        try
                        {
                            // Errors reading the length, for instance when the file vanished after
                            // the lookup, are answered with 400.
                            FileInfo fileInfo = new FileInfo(filePath);
                            transferSize = fileInfo.Length;
                        }
                        catch (Exception exFile)
                        {
                            await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service error processing [{0}] command: Cannot access file size for content [{1}]: {2}", command, contentId, exFile.Message), exFile);
                            return;     // <=== abort
                        }
                    }

                    // configure response
                    pContext.Response.StatusCode = StatusCodes.Status200OK;
                    pContext.Response.Headers.Append("ice_status", "ok");

                    pContext.Response.Headers.Append("ice_size", transferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (isReplSize >= 0)
                    {
                        // this is a replication result
                        pContext.Response.Headers.Append("ice_repl", "true");
                    }

                    // generate response XML body
                    byte[] responseData = this.CreateGetSizeResponseXml(transferSize);

                    // The XML body repeats the size as <size>n</size> for clients that read the
                    // body instead of the headers.
                    pContext.Response.ContentType = "text/xml";
                    await pContext.Response.Body.WriteAsync(responseData, 0, responseData.Length);
                }
                else if (string.Equals(command, "list"))
                {
                    // retrieve additional URL parameters for 'list' command
                    this.CheckHttpMethod(pContext.Request, "GET");
                    this.CheckAuthorization(command, vaultName, contentId, ticket);

                    // maxresults is required, and a missing value makes int.Parse throw into the
                    // general 500 handler. cleanup counts as set only for the text 'true', in any
                    // letter case.
                    int maxResults = int.Parse((string)pContext.Request.Query["maxresults"], System.Globalization.CultureInfo.InvariantCulture);
                    bool cleanupOnly = string.Equals((string)pContext.Request.Query["cleanup"], "true", StringComparison.OrdinalIgnoreCase);

                    // get content list from disk
                    List<FileContentListItem> ltContentItems = null;
                    try
                    {
                        // Listing covers only the local base path and does not consult replication
                        // sources. contentId must pass the same checks as for any other command
                        // and is handed to the lister together with maxResults and the cleanup
                        // flag.
                        string vaultBasePath = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].BasePath;
                        ltContentItems = VaultFileLister.ListFiles(vaultBasePath, 0, maxResults, cleanupOnly, contentId);
                    }
                    catch (Exception exFile)
                    {
                        await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service error processing [{0}] command: Cannot retrieve content list after content [{1}]: {2}", command, contentId, exFile.Message), exFile);
                        return;     // <=== abort
                    }

                    // configure response
                    pContext.Response.StatusCode = StatusCodes.Status200OK;
                    pContext.Response.Headers.Append("ice_status", "ok");

                    // generate response XML body
                    byte[] responseData = this.CreateListResponseXml(ltContentItems);

                    pContext.Response.ContentType = "text/xml";
                    await pContext.Response.Body.WriteAsync(responseData, 0, responseData.Length);
                }
            }
            catch (VaultProtocolException ex)       // must be kept ahead any other dmr exception handlers
            {
                // Replication failures from VaultReplicationClient are answered with 500, whereas
                // the parameter and authorization failures below get 400.
                await this.ProcessError(pContext, StatusCodes.Status500InternalServerError, string.Format("Replication client error: {0}", ex.Message), ex);
            }
            catch (VaultParameterException ex)
            {
                // Raised by CheckParameters, CheckHttpMethod and the key check; answered as a
                // client error.
                await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service parameter error: {0}", ex.Message), ex);
            }
            catch (VaultAuthorizationException ex)
            {
                await this.ProcessError(pContext, StatusCodes.Status400BadRequest, string.Format("Vault Service authorization error: {0}", ex.Message), ex);
            }
            catch (ThreadAbortException tex)
            {
                // No error response is written for a thread abort; it is only logged at debug
                // level.
                s_pLog.DebugFormat(tex, "ThreadAbortException: {0}", tex.Message);
            }
            catch (Exception ex)
            {
                // Catches everything else and answers 500. This includes ApplicationException for
                // an unknown vault or an unreadable file size, and parse errors of numeric
                // parameters.
                await this.ProcessError(pContext, StatusCodes.Status500InternalServerError, string.Format("Vault Service general error: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Validates the four standard parameters in order and throws VaultParameterException,
        /// answered with 400, for the first bad one. An unconfigured vault instead throws
        /// ApplicationException, which is answered with 500.
        /// </summary>
        private void CheckParameters(string command, string vaultName, string contentId, string ticket)
        {
            // check command
            if (command == null)
            {
                throw new VaultParameterException("Missing URL parameter 'command'.", "command");
            }
            // The command must be one of s_aCommands, compared case-sensitively, so 'READ' is
            // rejected.
            if (Array.Exists(s_aCommands, delegate (string c) { return (c == command); }) == false)
            {
                throw new VaultParameterException(string.Format("Invalid URL parameter 'command' value [{0}].", command), "command");
            }

            // check vault name
            if (vaultName == null)
            {
                throw new VaultParameterException("Missing URL parameter 'vault'.", "vault");
            }
            // vault: 1 to 128 characters taken from digits, ASCII letters, dot and underscore.
            if ((vaultName.Length < 1) || (vaultName.Length > 128) || !Regex.IsMatch(vaultName, @"^[0-9a-zA-Z\._]*$"))
            {
                throw new VaultParameterException(string.Format("Invalid URL parameter 'vault' value [{0}].", vaultName), "vault");
            }
            // Checked after the format, so the configuration lookup only ever sees well-formed
            // names.
            if (!XmlConfigBase<VaultServerConfig>.Settings.Vaults.ContainsKey(vaultName))
            {
                throw new ApplicationException(string.Format("Configuration for vault name [{0}] not found.", vaultName));
            }

            // check content ID
            if (contentId == null)
            {
                throw new VaultParameterException("Missing URL parameter 'id'.", "id");
            }
            // id: 20 to 64 characters taken from digits, ASCII letters, hyphen and underscore. The
            // set contains no path separator and no dot. The minimum length guarantees the 2- and
            // 4-character prefixes that EnsureDirectory and GetFilePath cut from it.
            if ((contentId.Length < 20) || (contentId.Length > 64) || !Regex.IsMatch(contentId, @"^[0-9a-zA-Z\-_]*$"))
            {
                throw new VaultParameterException(string.Format("Invalid URL parameter 'id' value [{0}].", contentId), "id");
            }

            // check ticket
            if (ticket == null)
            {
                throw new VaultParameterException("Missing URL parameter 'ticket'.", "ticket");
            }
            // Only a minimum length is checked here; the ticket's content and signature are
            // checked later in CheckAuthorization.
            if (ticket.Length < 20)
            {
                throw new VaultParameterException(string.Format("Invalid URL parameter 'ticket' value [{0}].", ticket), "ticket");
            }
        }

        /// <summary>
        /// Returns false with value -1 when the parameter is absent or empty. A present but
        /// non-numeric value is not reported as false; it makes long.Parse throw.
        /// </summary>
        private bool TryGetParameter(HttpRequest pRequest, string name, out long value)
        {
            value = -1;
            string valueString = (string)pRequest.Query[name];
            if (!string.IsNullOrEmpty(valueString))
            {
                value = long.Parse(valueString, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive, so 'post' matches 'POST'; a mismatch is a parameter error answered
        /// with 400.
        /// </summary>
        private void CheckHttpMethod(HttpRequest request, string method)
        {
            if (!string.Equals(request.Method, method, StringComparison.OrdinalIgnoreCase))
            {
                throw new VaultParameterException(string.Format("HTTP method mismatch. Expected [{0}], actual [{1}].", method, request.Method), "HTTP method");
            }
        }

        /// <summary>
        /// The ticket is Base64 text of an XML document whose root carries v (vault), i (content
        /// id), p (permission letters), e (expiry) and s (signature). The vault and id must equal
        /// the request values, the expiry must not have passed, and the permission letters must
        /// cover the command; only then is the signature verified. Any other failure, such as bad
        /// Base64, bad XML or an unparsable date, is wrapped as VaultAuthorizationException, so all
        /// these cases answer 400.
        /// </summary>
        private void CheckAuthorization(string command, string vaultName, string contentId, string ticket)
        {
            try
            {
                // decode ticket
                XmlDocument docTicket = XmlUtils.LoadSafeDocument(Convert.FromBase64String(ticket));

                // parse ticket permissions: vault-id, id, permissions, validity, signature
                string s_vaultId = docTicket.DocumentElement.GetAttribute("v");
                // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
                // absent attribute fails one of the later checks instead of throwing here.
                string s_id = docTicket.DocumentElement.GetAttribute("i");
                string s_permission = docTicket.DocumentElement.GetAttribute("p");
                string s_validity = docTicket.DocumentElement.GetAttribute("e");
                string s_signature = docTicket.DocumentElement.GetAttribute("s");

                // vs. parameters
                if (s_vaultId != vaultName)
                    throw new VaultAuthorizationException("Vault vs. ticket mismatch.");
                if (s_id != contentId)
                    throw new VaultAuthorizationException("ID vs. ticket mismatch.");
                // Compared in UTC; a ticket expiring exactly now is still accepted, since only an
                // earlier expiry throws.
                if (DateTimeUtils.ParseUtc(s_validity) < DateTime.UtcNow)
                    throw new VaultAuthorizationException("Ticket expired.");

                // Permissions are single letters tested with Contains. Example: p = 'rw' allows
                // read, readpart, getsize and append, but no create, delete or list command.
                if ((command == "create") || (command == "create-start") || (command == "create-continue") || (command == "create-complete") || (command == "create-cancel"))
                {
                    if (s_permission.Contains("c") == false)
                        throw new VaultAuthorizationException("Missing create permission.");
                }
                else if (command == "append")
                {
                    if (s_permission.Contains("w") == false)
                        throw new VaultAuthorizationException("Missing write permission.");
                }
                else if ((command == "read") || (command == "readpart") || (command == "getsize"))
                {
                    if (s_permission.Contains("r") == false)
                        throw new VaultAuthorizationException("Missing read permission.");
                }
                else if (command == "delete")
                {
                    if (s_permission.Contains("d") == false)
                        throw new VaultAuthorizationException("Missing delete permission.");
                }
                else if (command == "list")
                {
                    if (s_permission.Contains("l") == false)
                        throw new VaultAuthorizationException("Missing list permission.");
                }
                else
                {
                    // Not reached for commands accepted by CheckParameters, since each of them has
                    // a case above.
                    throw new VaultAuthorizationException(string.Format("Invalid command [{0}].", command));
                }

                // Uses the ticket's own field values, which at this point equal the request's
                // vault and id; verification runs last, after the cheaper field checks.
                this.VerifySignature(s_vaultId, s_id, s_permission, s_validity, s_signature);
            }
            catch (VaultAuthorizationException)
            {
                // Rethrown unchanged, so a specific reason is not rewrapped as a technical failure
                // by the handler below.
                throw;
            }
            catch (Exception ex)
            {
                s_pLog.Debug("Authorization check failed for technical reason: " + ex.Message, ex);
                throw new VaultAuthorizationException("Authorization check failed for technical reason: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Checks the signature with SHA-1 RSA against the vault's configured public key and the
        /// padding from GetRsaPadding. Technical failures become VaultAuthorizationException
        /// carrying the cause. A signature that simply does not match throws 'Invalid signature.'
        /// </summary>
        private void VerifySignature(string vaultName, string id, string permission, string expiration, string signature)
        {
            bool success = false;
            try
            {
                // The signed data is the ASCII bytes of vault, id, permission and expiry
                // concatenated without separators; e.g. vault 'docs' and permission 'r' give
                // 'docs' + id + 'r' + expiry.
                byte[] signingData = Encoding.ASCII.GetBytes(vaultName + id + permission + expiration);
                string publicKeyXml = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].PublicKeyXml;

                // GetRsaPadding runs inside this try, so an unsupported authorization method also
                // surfaces as an authorization failure.
                success = SecurityUtils.RsaVerifyDigitalSignature(publicKeyXml, SecurityUtils.RsaSigningHash.Sha1, this.GetRsaPadding(vaultName), signingData, signature);
            }
            catch (Exception ex)
            {
                s_pLog.Debug("Signature verification failed for technical reason: " + ex.Message, ex);
                throw new VaultAuthorizationException("Signature verification failed for technical reason: " + ex.Message, ex);
            }

            if (!success)
            {
                throw new VaultAuthorizationException("Invalid signature.");
            }
        }

        /// <summary>
        /// Maps the vault's configured authorization method to the RSA padding: PKCS#1 v1.5 to the
        /// default padding and PSS to PSS. Any other value throws ApplicationException.
        /// </summary>
        private SecurityUtils.RsaPadding GetRsaPadding(string vaultName)
        {
            VaultServerConfig.AuthorizationMethod authMethod = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].AuthorizationMethod;
            switch (authMethod)
            {
                case VaultServerConfig.AuthorizationMethod.RsaPkcsV15:
                    return SecurityUtils.RsaPadding.Default;
                case VaultServerConfig.AuthorizationMethod.RsaPss:
                    return SecurityUtils.RsaPadding.Pss;
                default:
                    throw new ApplicationException("Invalid RsaPadding value.");
            }
        }

        /// <summary>
        /// Compression is on only for zip=true in any letter case; any other value, or no value,
        /// means off.
        /// </summary>
        private bool IsZipped(HttpRequest pRequest)
        {
            bool isZipped = false;
            if (!string.IsNullOrEmpty((string)pRequest.Query["zip"]))
            {
                isZipped = string.Equals((string)pRequest.Query["zip"], "true", StringComparison.OrdinalIgnoreCase);
            }
            return isZipped;
        }

        /// <summary>
        /// Builds the nested storage path BasePath/xx/xxxx/storageId from the first two and first
        /// four characters of storageId, creating both folders when needed. It returns the file
        /// path without checking whether the file exists. Example: storageId 'ab12cd...' maps to
        /// BasePath/ab/ab12/ab12cd....
        /// </summary>
        internal string EnsureDirectory(string vaultName, string storageId)
        {
            string pathPart1 = Path.Combine(XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].BasePath, storageId.Substring(0, 2));
            string pathPart2 = Path.Combine(pathPart1, storageId.Substring(0, 4));

            if (!Directory.Exists(pathPart1))
            {
                Directory.CreateDirectory(pathPart1);
            }

            if (!Directory.Exists(pathPart2))
            {
                Directory.CreateDirectory(pathPart2);
            }

            return Path.Combine(pathPart2, storageId);
        }

        /// <summary>
        /// Looks for storageId first in the nested layout and then directly in the vault base path,
        /// and returns the first match. On false, filePath keeps the nested layout path, which
        /// callers that go on to replication use as their storage target.
        /// </summary>
        internal bool GetFilePath(string vaultName, string storageId, out string filePath)
        {
            // check proper folder structure position
            filePath = Path.Combine(XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].BasePath, storageId.Substring(0, 2), storageId.Substring(0, 4), storageId);
            if (File.Exists(filePath))
                return true;

            // check base path position
            string basePathFilePath = Path.Combine(XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName].BasePath, storageId);
            if (File.Exists(basePathFilePath))
            {
                filePath = basePathFilePath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps any failure to read the length in an ApplicationException that names the content
        /// and the command; Invoke answers it with 500.
        /// </summary>
        internal long GetFileSize(string filePath, string contentId, string command)
        {
            long size;
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                size = fileInfo.Length;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("Cannot retrieve file size for content [{0}] during [{1}] command: {2}", contentId, command, ex.Message), ex);
            }
            return size;
        }

        /// <summary>
        /// Copies input to output through the transform, working in place in buffer. A negative
        /// size copies until input ends; otherwise each read is capped at the bytes still missing.
        /// The crypto offset advances by the bytes actually read, so short reads from a network or
        /// gzip stream keep the key stream aligned. Example: size 100000 with a 65536-byte buffer
        /// reads at most 65536 and then at most 34464 bytes.
        /// </summary>
        internal async Task CopyAsync(ICryptoTransformer transform, long cryptoOffset, Stream input, Stream output, byte[] buffer, long size = -1)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (input == null) throw new ArgumentNullException("input");
            if (output == null) throw new ArgumentNullException("output");

            if (buffer.Length == 0) throw new ArgumentException("Buffer has length of 0");

            DateTime transferStart = DateTime.UtcNow;
            long totalSize = 0;
            int read;
            // The int cast is bounded by buffer.Length through Math.Min. The loop also ends early
            // if input runs out before size is reached.
            while ((size < 0 || totalSize < size) && ((read = await input.ReadAsync(buffer, 0, (size < 0 ? buffer.Length : (int)Math.Min(size - totalSize, buffer.Length))).ConfigureAwait(false)) > 0))
            {
                // The transform runs before the write because it changes the buffer in place, so
                // the written bytes are the transformed ones.
                transform.TransformBuffer((ulong)(cryptoOffset + totalSize), buffer, 0, (ulong)read);
                await output.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                totalSize += read;
            }
            this.LogTransferPerformance(transferStart, totalSize);
        }

        /// <summary>
        /// Variant for writing to an HTTP response. It also flushes the response stream after every
        /// FlushSize bytes and stops early once the client has aborted the request.
        /// </summary>
        internal async Task CopyAsync(ICryptoTransformer transform, long cryptoOffset, Stream input, HttpContext context, Stream contextOutputStream, byte[] buffer, long size = -1)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (input == null) throw new ArgumentNullException("input");
            if (context == null) throw new ArgumentNullException("context");

            if (buffer.Length == 0) throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");

            DateTime transferStart = DateTime.UtcNow;
            int flushSize = XmlConfigBase<VaultServerConfig>.Settings.FlushSize;
            long totalSize = 0;
            int unflushedSize = 0;
            int read;
            while ((size < 0 || totalSize < size) && ((read = await input.ReadAsync(buffer, 0, (size < 0 ? buffer.Length : (int)Math.Min(size - totalSize, buffer.Length))).ConfigureAwait(false)) > 0))
            {
                transform.TransformBuffer((ulong)(cryptoOffset + totalSize), buffer, 0, (ulong)read);
                await contextOutputStream.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                totalSize += read;
                unflushedSize += read;
                // The abort is only checked at flush points, so up to FlushSize more bytes may be
                // written after a disconnect. An early return also skips the performance log.
                if (unflushedSize >= flushSize)
                {
                    if (context.RequestAborted.IsCancellationRequested) { return; }  // stop copying on request abort
                    await contextOutputStream.FlushAsync().ConfigureAwait(false);
                    unflushedSize = 0;
                }
            }
            this.LogTransferPerformance(transferStart, totalSize);
        }

        /// <summary>
        /// Logs throughput at debug level in MB/s, i.e. bytes per second divided by 1024 twice;
        /// e.g. 10,485,760 bytes in 2 s report 5 MB/s. A zero duration is logged without a rate,
        /// which avoids dividing by zero.
        /// </summary>
        private void LogTransferPerformance(DateTime transferStart, long transferSize)
        {
            if (s_pLog.IsDebugEnabled)
            {
                DateTime transferStop = DateTime.UtcNow;
                double duration = (transferStop - transferStart).TotalSeconds;
                if (duration > 0.0)
                {
                    double speed = (transferSize / duration) / 1024.0 / 1024.0;
                    s_pLog.DebugFormat("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", transferSize, duration, speed);
                }
                else
                {
                    s_pLog.DebugFormat("--> transferred {0:#,0} bytes in not measurable time.", transferSize);
                }
            }
        }

        /// <summary>
        /// Overload without an exception, used for errors found by the handler's own checks.
        /// </summary>
        private async Task ProcessError(HttpContext pContext, int httpStatusCode, string errorMessage)
        {
            await this.ProcessError(pContext, httpStatusCode, errorMessage, null);
        }

        /// <summary>
        /// Logs the message, including the exception only when debug logging is enabled, then
        /// writes the XML error response.
        /// </summary>
        private async Task ProcessError(HttpContext pContext, int httpStatusCode, string errorMessage, Exception ex)
        {
            // log error
            if ((ex != null) && s_pLog.IsDebugEnabled)
            {
                s_pLog.Error(errorMessage, ex);
            }
            else
            {
                s_pLog.Error(errorMessage);
            }

            // output to response
            await this.WriteErrorResponse(pContext, httpStatusCode, errorMessage, ex);
        }

        private async Task WriteErrorResponse(HttpContext pContext, int httpStatusCode, string errorMessage)
        {
            await this.WriteErrorResponse(pContext, httpStatusCode, errorMessage, null);
        }

        /// <summary>
        /// Overwrites the status code with httpStatusCode. It also removes Content-Disposition, so
        /// an error raised after a read branch set its headers is not offered as a file download.
        /// </summary>
        private async Task WriteErrorResponse(HttpContext pContext, int httpStatusCode, string errorMessage, Exception ex)
        {
            // build response
            byte[] responseData = this.CreateResponseXml(errorMessage, ex);

            // clear response headers and status code
            pContext.Response.Headers.Remove("Content-Length");        // attention!!!! this causes else truncated responses under some circumstances
            pContext.Response.Headers.Remove("Content-Disposition");
            pContext.Response.StatusCode = httpStatusCode;

            pContext.Response.ContentType = "text/xml";
            await pContext.Response.Body.WriteAsync(responseData, 0, responseData.Length);
        }

        private byte[] CreateResponseXml(string errorMessage)
        {
            return this.CreateResponseXml(errorMessage, null);
        }

        /// <summary>
        /// Builds the iceVaultError document (message, details and a padding comment) that
        /// TryGetMessageDetailsFromResponse reads back on a replicating peer. The stack trace goes
        /// into details only when the ErrorDetails setting is on and an exception is present. With
        /// the setting off a fixed notice is written; with it on but no exception, details stays
        /// empty.
        /// </summary>
        private byte[] CreateResponseXml(string errorMessage, Exception ex)
        {
            byte[] responseData;
            using (MemoryStream responseStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                // CloseOutput closes the MemoryStream when the writer is disposed;
                // MemoryStream.ToArray still works on a closed stream, so the bytes can be taken
                // afterwards.
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (XmlWriter xmlWriter = XmlWriter.Create(responseStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    // Points the browser at the '?stylesheet' URL, which Invoke serves before any
                    // configuration check.
                    xmlWriter.WriteProcessingInstruction("xml-stylesheet", "href=\"?stylesheet\" type=\"text/xsl\"");
                    xmlWriter.WriteStartElement("iceVaultError");
                    xmlWriter.WriteStartElement("message");
                    xmlWriter.WriteString(errorMessage);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("details");
                    bool errorDetails = false;
                    // A configuration that cannot be read leaves errorDetails false. Error
                    // documents can then still be built while the configuration is broken, with
                    // details disabled.
                    try { errorDetails = XmlConfigBase<VaultServerConfig>.Settings.ErrorDetails; }
                    catch (RaltaDor.IceNet.Core.Runtime.ConfigurationException) { }        // ignore this exception in case of initial configuration read errors
                    if (errorDetails)
                    {
                        if (ex != null)
                        {
                            xmlWriter.WriteString(ExceptionUtils.BuildCompleteStackTrace(ex));
                        }
                    }
                    else
                    {
                        xmlWriter.WriteString("=== Error details disabled by configuration. ===");
                    }
                    xmlWriter.WriteEndElement();
                    // The padding comment is written inside the root element, after details.
                    this.PadErrorResponse(xmlWriter);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                responseData = responseStream.ToArray();
            }

            return responseData;
        }

        /// <summary>
        /// Inserts the embedded text resource unchanged as an XML comment.
        /// </summary>
        private void PadErrorResponse(XmlWriter pXmlWriter)
        {
            // pad the error response with the text resource as an XML comment
            pXmlWriter.WriteComment(ReflectionUtils.GetTextResource(typeof(VaultServerConfig).Assembly, "RaltaDor.IceNet.AspNetCore.VaultServer.Resources.PadErrorResponse.txt"));
        }

        /// <summary>
        /// Produces '&lt;size&gt;n&lt;/size&gt;' with the number in invariant-culture digits, e.g.
        /// &lt;size&gt;1048576&lt;/size&gt;.
        /// </summary>
        private byte[] CreateGetSizeResponseXml(long size)
        {
            byte[] responseData;
            using (MemoryStream responseStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (XmlWriter xmlWriter = XmlWriter.Create(responseStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("size");
                    xmlWriter.WriteString(size.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                responseData = responseStream.ToArray();
            }

            return responseData;
        }

        /// <summary>
        /// Produces a contents element with one content element per item, each carrying uuid and
        /// size attributes; an empty list gives an empty contents element.
        /// </summary>
        private byte[] CreateListResponseXml(List<FileContentListItem> ltContentItems)
        {
            byte[] responseData;
            using (MemoryStream responseStream = new MemoryStream())
            {
                var xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = false;
                xmlSettings.Indent = true;
                using (XmlWriter xmlWriter = XmlWriter.Create(responseStream, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("contents");
                    foreach (FileContentListItem contentItem in ltContentItems)
                    {
                        xmlWriter.WriteStartElement("content");
                        xmlWriter.WriteAttributeString("uuid", contentItem.ContentUuid);
                        xmlWriter.WriteAttributeString("size", contentItem.ContentSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                responseData = responseStream.ToArray();
            }

            return responseData;
        }

        // the internals for read with replication processing
        private async Task ReplicationRead(ICryptoTransformer transform, HttpContext pContext, string vaultName, string contentId, string filePath, UrlInfo replicationSourceUrl, long replicationContentSize, bool isZipped, string mimeType, string fileName, string contDisp)
        {
            // Streams the content from the chosen replication source to the client while also
            // writing it into a working file. The working file becomes the local copy at filePath
            // only if the transfer reached the end without the client aborting.
            s_pLog.DebugFormat("--> Read with replication [URL={0}]...", replicationSourceUrl.Url);

            // A fresh GUID per call means concurrent replications of the same content never share
            // a working file.
            string workFilePath = filePath + "_" + Guid.NewGuid().ToString() + ".rep";

            // create the working directory, if not already existing
            this.EnsureDirectory(vaultName, contentId);

            // call the remote source and process the result
            VaultReplicationClient pVRC = new VaultReplicationClient(vaultName, replicationSourceUrl.Source);
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, replicationSourceUrl.Url))
            {
                // The source is queried with key=nocrypt, so the body holds the bytes as the
                // source stores them. ProcessRequest throws for a non-200 status or a missing
                // ice_status ok before anything is written to the client.
                await pVRC.ProcessRequest(request, "read", StatusCodes.Status200OK, async (HttpResponseMessage response) =>
                {
                    // copy incoming response data to client and target file
                    bool isReplicationCompleted = false;
                    try
                    {
                        using (System.IO.Stream replStreamOriginal = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        {
                            FileStream replFileOutputStream = new FileStream(workFilePath, FileMode.Create, FileAccess.Write, FileShare.Write, 4096, true);
                            await using (replFileOutputStream.ConfigureAwait(false))
                            {
                                if (isZipped)
                                {
                                    mimeType = "application/x-gzip";
                                }

                                s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", replicationContentSize);

                                // configure response
                                pContext.Response.StatusCode = StatusCodes.Status200OK;
                                pContext.Response.Headers.Append("ice_status", "ok");
                                // Size and Content-Length come from the earlier getsize probe, not
                                // from this response.
                                pContext.Response.Headers.Append("ice_size", replicationContentSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                pContext.Response.Headers.Append("ice_repl", "true");

                                pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue(contDisp, fileName));

                                if (!isZipped)
                                {
                                    // always add 'Content-Size' if not zipped due to .NET bug (https://github.com/dotnet/corefx/issues/12706)
                                    pContext.Response.Headers.Append("Content-Length", replicationContentSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                pContext.Response.ContentType = mimeType;

                                if (!isZipped)
                                {
                                    // fix for src=compressed and dest=regular
                                    if (replicationSourceUrl.Source.IsCompressed)
                                    {
                                        // A compressed source was queried with zip=true, so its
                                        // body is gzip and is decompressed first. leaveOpen true
                                        // leaves disposing replStreamOriginal to its own using
                                        // block.
                                        await using (GZipStream compReplStream = new GZipStream(replStreamOriginal, CompressionMode.Decompress, true))
                                        {
                                            await this.ReplicationCopySwitchAsync(transform, 0, compReplStream, replFileOutputStream, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                        }
                                    }
                                    else
                                    {
                                        await this.ReplicationCopySwitchAsync(transform, 0, replStreamOriginal, replFileOutputStream, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                    }
                                }
                                else
                                {
                                    GZipStream gzipOutputStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress);
                                    await using (gzipOutputStream.ConfigureAwait(false))
                                    {
                                        if (replicationSourceUrl.Source.IsCompressed)
                                        {
                                            await using (GZipStream compReplStream = new GZipStream(replStreamOriginal, CompressionMode.Decompress, true))
                                            {
                                                await this.ReplicationCopySwitchAsync(transform, 0, compReplStream, replFileOutputStream, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                            }
                                        }
                                        else
                                        {
                                            await this.ReplicationCopySwitchAsync(transform, 0, replStreamOriginal, replFileOutputStream, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                        }
                                    }
                                }

                                // Set after the copy: an aborted client request marks the transfer
                                // incomplete, and an exception skips this line, which leaves the
                                // flag false.
                                isReplicationCompleted = !pContext.RequestAborted.IsCancellationRequested;
                            }
                        }
                    }
                    finally
                    {
                        // move transferred file into location, if and only if copy is completed
                        await System.Threading.Tasks.Task.Run(() =>
                        {
                            try
                            {
                                if (isReplicationCompleted && !File.Exists(filePath))
                                {
                                    s_pLog.DebugFormat("Adding replication file from [{0}]...", workFilePath);
                                    File.Move(workFilePath, filePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                s_pLog.ErrorFormat(ex, "Error adding replication file from [{0}]: {1}", workFilePath, ex.Message);
                            }
                            finally
                            {
                                try
                                {
                                    if (File.Exists(workFilePath))
                                    {
                                        s_pLog.DebugFormat("Cleaning up replication file [{0}]...", workFilePath);
                                        File.Delete(workFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    s_pLog.ErrorFormat(ex, "Error cleaning up replication file [{0}]: {1}", workFilePath, ex.Message);
                                }
                            }
                        });
                    }

                    return;     // <=== done inside!
                });
            }
        }

        /// <summary>
        /// Streams part of the content from a replication source to the client without keeping a
        /// local copy. The source returns only the requested part, starting at offset. The crypto
        /// offset is therefore offset, and CopyAsync runs without a size limit, sending whatever
        /// the source returns.
        /// </summary>
        private async Task ReplicationReadpart(ICryptoTransformer transform, HttpContext pContext, string vaultName, string contentId, long offset, long size, string filePath, UrlInfo replicationSourceUrl, long replicationContentSize, bool isZipped)
        {
            s_pLog.DebugFormat("--> Readpart with replication [URL={0}]...", replicationSourceUrl.Url);

            // call the remote source and process the result
            VaultReplicationClient pVRC = new VaultReplicationClient(vaultName, replicationSourceUrl.Source);
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, replicationSourceUrl.Url))
            {
                await pVRC.ProcessRequest(request, "readpart", StatusCodes.Status200OK, async (HttpResponseMessage response) =>
                {
                    using (System.IO.Stream replStreamOriginal = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        string mimeType = "application/octet-stream";
                        if (isZipped)
                        {
                            mimeType = "application/x-gzip";
                        }

                        // Same rule as the local readpart, applied to the size from the getsize
                        // probe; e.g. size 0 with 1000 bytes of content and offset 200 gives 800.
                        long transferSize = (size > 0) ? Math.Min(size, (replicationContentSize - offset)) : (replicationContentSize - offset);  // '-1' indicates read to the end
                        s_pLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferSize);

                        // configure response
                        pContext.Response.StatusCode = StatusCodes.Status200OK;
                        pContext.Response.Headers.Append("ice_status", "ok");
                        // As in the local branch, ice_size reports the length of the whole
                        // content.
                        pContext.Response.Headers.Append("ice_size", replicationContentSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        pContext.Response.Headers.Append("ice_repl", "true");

                        pContext.Response.Headers.Append("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", contentId));

                        if (!isZipped)
                        {
                            // always add 'Content-Size' if not zipped due to .NET bug (https://github.com/dotnet/corefx/issues/12706)
                            pContext.Response.Headers.Append("Content-Length", transferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        pContext.Response.ContentType = mimeType;

                        // transfer data, substituting on-the-fly crypto transform with correctly set buffer offset
                        if (!isZipped)
                        {
                            // A compressed source sends gzip, so its body is decompressed before
                            // the transform; the transformed bytes then go to the client unchanged
                            // here, or recompressed when this request asked for zip=true.
                            if (replicationSourceUrl.Source.IsCompressed)
                            {
                                // substitute on-the-fly content de-compression
                                await using (GZipStream compReplStream = new GZipStream(replStreamOriginal, CompressionMode.Decompress, true))
                                {
                                    await this.CopyAsync(transform, offset, compReplStream, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                }
                            }
                            else
                            {
                                await this.CopyAsync(transform, offset, replStreamOriginal, pContext, pContext.Response.Body, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                            }
                        }
                        else
                        {
                            GZipStream gzipOutputStream = new GZipStream(pContext.Response.Body, CompressionMode.Compress);
                            await using (gzipOutputStream.ConfigureAwait(false))
                            {
                                if (replicationSourceUrl.Source.IsCompressed)
                                {
                                    // substitute on-the-fly content de-compression
                                    await using (GZipStream compReplStream = new GZipStream(replStreamOriginal, CompressionMode.Decompress, true))
                                    {
                                        await this.CopyAsync(transform, offset, compReplStream, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                    }
                                }
                                else
                                {
                                    await this.CopyAsync(transform, offset, replStreamOriginal, pContext, gzipOutputStream, new byte[XmlConfigBase<VaultServerConfig>.Settings.BufferSize]);
                                }
                            }
                        }
                    }

                    return;     // <=== done inside!
                });
            }
        }

        /// <summary>
        /// Tries the vault's replication sources in their configured order and picks the first that
        /// answers getsize. A failure on one source is logged at debug level and the next source is
        /// tried. Returns (true, read URL and source, size), or (false, null, -1) when there are no
        /// sources or none answers.
        /// </summary>
        private async Task<Tuple<bool, UrlInfo, long>> ReplicationFindSourceRead(HttpContext currentContext, string vaultName, string contentId, string ticket)
        {
            Tuple<bool, UrlInfo, long> result;
            VaultServerConfig.VaultConfig vaultConfig = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName];
            if (vaultConfig.HasReplicationSources)
            {
                foreach (VaultServerConfig.ReplicationSource pSource in vaultConfig.ReplicationSources)
                {
                    VaultReplicationClient pVRC = new VaultReplicationClient(vaultName, pSource);

                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", pSource.BaseUrl);
                    try
                    {
                        long replSize = await pVRC.GetFileContentSize(currentContext, contentId, ticket);

                        UrlInfo urlInfo = new UrlInfo();
                        // The URL uses key=nocrypt, so the stored bytes come back untransformed
                        // and only the local transform is applied. The ticket is URL-encoded
                        // because Base64 text may contain '+', '/' and '='. zip=true is added for
                        // sources marked compressed, which ReplicationRead then decompresses.
                        urlInfo.Url = pSource.BaseUrl +
                                      "?command=read" +
                                      "&vault=" + vaultName +
                                      "&id=" + contentId +
                                      "&key=nocrypt" +
                                      "&ticket=" + WebUtility.UrlEncode(ticket) +
                                      (pSource.IsCompressed ? "&zip=true" : "");
                        urlInfo.Source = pSource;

                        // stop at the first successful source
                        result = Tuple.Create<bool, UrlInfo, long>(true, urlInfo, replSize);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        s_pLog.DebugFormat(ex, "Failure finding replication source: {0}", ex.Message);
                        continue;
                    }
                }
            }
            result = Tuple.Create<bool, UrlInfo, long>(false, null, -1);
            return result;
        }

        /// <summary>
        /// Same search as ReplicationFindSourceRead, but the URL is a readpart request carrying
        /// offset and size. The size in the result is still the whole content length from getsize.
        /// </summary>
        private async Task<Tuple<bool, UrlInfo, long>> ReplicationFindSourceReadpart(HttpContext currentContext, string vaultName, string contentId, long offset, long size, string ticket)
        {
            Tuple<bool, UrlInfo, long> result;
            VaultServerConfig.VaultConfig vaultConfig = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName];
            if (vaultConfig.HasReplicationSources)
            {
                foreach (VaultServerConfig.ReplicationSource pSource in vaultConfig.ReplicationSources)
                {
                    VaultReplicationClient pVRC = new VaultReplicationClient(vaultName, pSource);

                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", pSource.BaseUrl);
                    try
                    {
                        long replSize = await pVRC.GetFileContentSize(currentContext, contentId, ticket);

                        UrlInfo urlInfo = new UrlInfo();
                        // offset and size are formatted with the invariant culture to match the
                        // long.Parse calls in the readpart branch of the source.
                        urlInfo.Url = pSource.BaseUrl +
                                      "?command=readpart" +
                                      "&vault=" + vaultName +
                                      "&id=" + contentId +
                                      "&key=nocrypt" +
                                      "&offset=" + offset.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                      "&size=" + size.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                      "&ticket=" + WebUtility.UrlEncode(ticket) +
                                      (pSource.IsCompressed ? "&zip=true" : "");
                        urlInfo.Source = pSource;

                        // stop at the first successful source
                        result = Tuple.Create<bool, UrlInfo, long>(true, urlInfo, replSize);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        s_pLog.DebugFormat(ex, "Failure finding replication source: {0}", ex.Message);
                        continue;
                    }
                }
            }
            result = Tuple.Create<bool, UrlInfo, long>(false, null, -1);
            return result;
        }

        /// <summary>
        /// Same source search, reduced to the size; no read URL is built.
        /// </summary>
        internal async Task<Tuple<bool, long>> ReplicationFindSourceGetsize(HttpContext currentContext, string vaultName, string contentId, string ticket)
        {
            Tuple<bool, long> result;
            VaultServerConfig.VaultConfig vaultConfig = XmlConfigBase<VaultServerConfig>.Settings.Vaults[vaultName];
            if (vaultConfig.HasReplicationSources)
            {
                foreach (VaultServerConfig.ReplicationSource pSource in vaultConfig.ReplicationSources)
                {
                    VaultReplicationClient pVRC = new VaultReplicationClient(vaultName, pSource);

                    s_pLog.DebugFormat("Trying to find file content on replication source [BaseURL={0}]...", pSource.BaseUrl);
                    try
                    {
                        long replSize = await pVRC.GetFileContentSize(currentContext, contentId, ticket);

                        // stop at the first successful source
                        result = Tuple.Create<bool, long>(true, replSize);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        s_pLog.DebugFormat(ex, "Failure finding replication source: {0}", ex.Message);
                        continue;
                    }
                }
            }
            result = Tuple.Create<bool, long>(false, -1);
            return result;
        }

        /// <summary>
        /// Copies input to two places: the untransformed bytes go to output, the working file, and
        /// the transformed bytes go to the client stream. Flushing and abort handling work as in
        /// CopyAsync. There is no size limit; the copy runs until input ends.
        /// </summary>
        private async Task ReplicationCopySwitchAsync(ICryptoTransformer transform, long cryptoOffset, Stream input, Stream output, HttpContext context, Stream contextOutputStream, byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (input == null) throw new ArgumentNullException("input");
            if (output == null) throw new ArgumentNullException("output");
            if (context == null) throw new ArgumentNullException("context");
            if (contextOutputStream == null) throw new ArgumentNullException("contextOutputStream");

            if (buffer.Length == 0) throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");

            DateTime transferStart = DateTime.UtcNow;
            int flushSize = XmlConfigBase<VaultServerConfig>.Settings.FlushSize;
            long totalSize = 0;
            int unflushedSize = 0;
            int read;
            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                // Must stay ahead of TransformBuffer, which changes the buffer in place; the local
                // copy then holds the bytes exactly as the source stores them.
                await output.WriteAsync(buffer, 0, read);
                transform.TransformBuffer((ulong)(cryptoOffset + totalSize), buffer, 0, (ulong)read);
                await contextOutputStream.WriteAsync(buffer, 0, read);
                totalSize += read;
                unflushedSize += read;
                if (unflushedSize >= flushSize)
                {
                    // Returning here leaves the working file short; ReplicationRead then sees the
                    // aborted request and discards the file instead of promoting it.
                    if (context.RequestAborted.IsCancellationRequested) { return; }  // stop copying on request abort
                    await contextOutputStream.FlushAsync().ConfigureAwait(false);
                    unflushedSize = 0;
                }
            }
            this.LogTransferPerformance(transferStart, totalSize);
        }

    }
}
