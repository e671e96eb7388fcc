/*
 * Uploads, downloads and sizes files on an IceVault store over HttpWebRequest. The async methods
 * do the work, and the synchronous wrappers block on them. Uploads read the input stream through a
 * 64 KiB buffer into POST request bodies, either in one request or in chunks of chunkSize bytes
 * where each follow-up request carries the byte offset already sent. Every request is built by
 * CreateHttpWebRequest, which attaches the shared client certificate list, and finished by
 * ProcessHttpWebRequest, which checks the status code and the ice_status header before handing the
 * open response to a callback. Failures are logged and raised as IceVaultClientException by
 * ThrowError, with message and details taken from an XML error body when the server sends one.
 */
using RaltaDor.PowerTools.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace RaltaDor.PowerTools.VaultClient
{
    /// <summary>
    /// Client for sending requests to an IceVault Store.
    /// </summary>
    public class IceVaultClient
    {
        // Settings

        /// <summary>
        /// Enable logging of transfer rates, or not.
        /// </summary>
        public bool LogPerformance { get; set; } = false;

        // Member variables

        private static readonly ILogger _logger = LoggingUtils.GetLogger("ic.dm.vc"); // Global Logger instance

        /// <summary>
        /// Attached to every request built by CreateHttpWebRequest; the getter hands out this same
        /// list, so certificates that callers add or remove apply to all later requests of this
        /// instance.
        /// </summary>
        private readonly List<X509Certificate2> _sslClientCertificates = new List<X509Certificate2>();

        /// <summary>
        /// Get the list of X509Certificate2 SSL client certificates.
        /// </summary>
        public IList<X509Certificate2> SslClientCertificates
        {
            get
            {
                return _sslClientCertificates;
            }
        }

        // Public API

        // Create commands:

        /// <summary>
        /// Create a file, possibly from multiple chunks.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(string createUrl, string appendUrl, int chunkSize, Stream inputStream, IProgress<long> progress = null)
        {
            // Passes CancellationToken.None, so an upload started through this overload cannot be
            // cancelled.
            await CreateFileContentAsync(createUrl, appendUrl, chunkSize, inputStream, CancellationToken.None, progress);
        }

        /// <summary>
        /// Create a file, possibly from multiple chunks.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(string createUrl, string appendUrl, int chunkSize, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Sends the file as one create POST followed by zero or more append POSTs, each
            // carrying at most chunkSize bytes; the create must answer 201 and each append 200.
            // Example with chunkSize 100 and 250 input bytes: create with bytes 0 to 99, append at
            // offset=100 with 100 bytes, append at offset=200 with 50 bytes, after which the input
            // is exhausted and the loop stops.
            _logger.DebugFormat("IceVaultClient.CreateFileContent...");

            // Check: input arguments

            if (String.IsNullOrEmpty(createUrl)) { throw new ArgumentNullException("createUrl", "createUrl must not be null or empty."); }
            // appendUrl is not checked here, because it is needed only once the input turns out to
            // be longer than one chunk.
            if (inputStream == null) { throw new ArgumentNullException("inputStream", "inputStream must not be null."); }

            // Maintenance

            var stopwatch = new Stopwatch();
            // Each read is capped at 64 KiB and at the room left in the current chunk; with
            // chunkSize 100000 a chunk is filled by reads of 65536 and then 34464 bytes.
            var buf = new byte[65536];

            // Create and transfer file in chunks of "chunkSize" if necessary
            {
                stopwatch.Start();

                // Total bytes accepted by the server so far; it selects create versus append and
                // becomes the offset of the next append.
                long transferred = 0;
                var bytesRead = 0;

                var url = createUrl;
                var newfile = false;
                // newfile turns true only when a read returns no bytes. If the input length is an
                // exact multiple of chunkSize, the last request is therefore an append with an
                // empty body, and an empty input yields a single create with an empty body.
                while (!newfile)
                {
                    if (transferred == 0) // Initial request
                    {
                        url = createUrl;
                    }
                    else // Followup request
                    {
                        // This check runs only after the create request has already succeeded, so
                        // when it throws, the store is left holding the first chunk.
                        if (String.IsNullOrEmpty(appendUrl))
                        {
                            ThrowError("append", "IceVaultClient.CreateFileContent requires [appendUrl] argument if file size exceeds [maxRequestSize].");
                        }

                        // appendUrl is joined with '&', so it must already contain a query string;
                        // the offset is formatted with the invariant culture so it carries no
                        // group separators.
                        url = appendUrl + "&offset=" + transferred.ToString(CultureInfo.InvariantCulture);
                    }

                    // Prepare the web requestvvv

                    bytesRead = 0;

                    var request = CreateHttpWebRequest(url);
                    request.Method = "POST";
                    request.AllowAutoRedirect = false;

                    // Get input stream and read/transfer data
                    try
                    {
                        using (var requestStream = await request.GetRequestStreamAsync())
                        {
                            // Fills one chunk: stops when chunkSize bytes have been written to
                            // this request or when the input ends.
                            while (bytesRead < chunkSize)
                            {
                                var moreBytesRead = await inputStream.ReadAsync(buf, 0, Math.Min(buf.Length, chunkSize - bytesRead));
                                if (moreBytesRead <= 0)
                                {
                                    // There are no more bytes to process.

                                    newfile = true;

                                    // Cancellation checks inside this try block surface wrapped in
                                    // IceVaultClientException by the catch below, with the
                                    // OperationCanceledException as inner exception; the check
                                    // after the request has been issued throws it unwrapped.
                                    cancellationToken.ThrowIfCancellationRequested();

                                    break;
                                }
                                else
                                {
                                    // Transfer bytes.

                                    await requestStream.WriteAsync(buf, 0, moreBytesRead);
                                }

                                bytesRead += moreBytesRead;

                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while opening or writing the request stream, including a
                        // read error from inputStream, is rethrown as IceVaultClientException;
                        // this path bypasses ThrowError and so is not logged.
                        throw new IceVaultClientException("Error processing [create/append] command: cannot properly access the request stream: " + ex.Message, "", ex);
                    }

                    // Issue WebRequest
                    await ProcessHttpWebRequest(request, (transferred == 0) ? "create" : "append", (transferred == 0) ? 201 : 200, async (response) => { });

                    // Counted only after the server accepted the request, so the progress value
                    // and the next offset reflect confirmed bytes.
                    transferred += bytesRead;
                    // progress receives the cumulative byte count, not the size of the chunk just
                    // sent.
                    if (progress != null) { progress.Report(transferred); }

                    cancellationToken.ThrowIfCancellationRequested();
                }

                LogTransferStats(stopwatch, transferred);
            }
        }

        /// <summary>
        /// Create a file, possibly from multiple chunks.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(string createUrl, string appendUrl, int chunkSize, Stream inputStream, IProgress<long> progress = null)
        {
            CreateFileContent(createUrl, appendUrl, chunkSize, inputStream, CancellationToken.None, progress);
        }

        /// <summary>
        /// Create a file, possibly from multiple chunks.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(string createUrl, string appendUrl, int chunkSize, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Blocks the calling thread until the async upload finishes; GetResult rethrows the
            // original exception rather than an AggregateException.
            CreateFileContentAsync(createUrl, appendUrl, chunkSize, inputStream, cancellationToken, progress).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Create a file, transferring its content in a single request.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(string createUrl, Stream inputStream, IProgress<long> progress = null)
        {
            await CreateFileContentAsync(createUrl, inputStream, CancellationToken.None, progress);
        }

        /// <summary>
        /// Create a file, transferring its content in a single request.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(string createUrl, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Streams the whole input into a single create POST, which must be answered with 201;
            // no chunking or offsets are involved.
            _logger.DebugFormat("IceVaultClient.CreateFileContent...");

            // Check: input arguments

            if (inputStream == null) { throw new ArgumentNullException("inputStream", "inputStream must not be null."); }

            // Maintenance

            var stopwatch = new Stopwatch();
            var buf = new byte[65536];

            // Transfer file in one go
            {
                stopwatch.Start();

                long transferred = 0;
                var bytesRead = 0;

                // Prepare the web requestvvv

                var request = CreateHttpWebRequest(createUrl);
                request.Method = "POST";
                request.AllowAutoRedirect = false;

                // Get input stream and read/transfer data
                try
                {
                    using (var requestStream = await request.GetRequestStreamAsync())
                    {
                        // Reads 64 KiB at a time until ReadAsync returns 0; cancellation is
                        // checked before each write, and a cancellation raised here is wrapped by
                        // the catch below.
                        while ((bytesRead = await inputStream.ReadAsync(buf, 0, buf.Length)) > 0)
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            await requestStream.WriteAsync(buf, 0, bytesRead);

                            transferred += bytesRead;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new IceVaultClientException("Error processing [create] command: cannot properly access the request stream: " + ex.Message, "", ex);
                }

                // Issue WebRequest
                await ProcessHttpWebRequest(request, "create", 201, async (response) => { });

                LogTransferStats(stopwatch, transferred);
            }
        }

        /// <summary>
        /// Create a file, transferring its content in a single request.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(string createUrl, Stream inputStream, IProgress<long> progress = null)
        {
            CreateFileContent(createUrl, inputStream, CancellationToken.None, progress);
        }

        /// <summary>
        /// Create a file, transferring its content in a single request.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(string createUrl, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Same blocking pattern as the chunked wrapper: the caller's thread waits for the
            // whole upload.
            CreateFileContentAsync(createUrl, inputStream, cancellationToken, progress).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        // Read commands:

        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task ReadFileContentAsync(string url, Stream outputStream, IProgress<long> progress = null)
        {
            await ReadFileContentAsync(url, outputStream, CancellationToken.None, progress);
        }

        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task ReadFileContentAsync(string url, Stream outputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Downloads the body of a GET to url into outputStream. The copying happens inside the
            // callback while the response is still open, and only after the status is 200 and
            // ice_status is ok.
            _logger.DebugFormat("IceVaultClient.ReadFileContent...");

            // Check: input arguments

            if (String.IsNullOrEmpty(url)) { throw new ArgumentNullException("url", "url must not be null or empty."); }
            if (outputStream == null) { throw new ArgumentNullException("outputStream", "outputStream must not be null."); }

            // Maintenance

            var stopwatch = new Stopwatch();

            // Transfer file
            {
                stopwatch.Start();

                long transferred = 0;

                // Prepare the web requestvvv

                var request = CreateHttpWebRequest(url);
                request.Method = "GET";

                // Issue WebRequest
                await ProcessHttpWebRequest(request, "read", 200, async (response) =>
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        // Each buffer is written as soon as it is read, and cancellation is
                        // checked after the write. A cancelled download therefore leaves the bytes
                        // already written in outputStream, and outputStream is neither disposed
                        // nor rewound here.
                        byte[] buf = new byte[65536];
                        int bytesRead = 0;

                        while ((bytesRead = await responseStream.ReadAsync(buf, 0, buf.Length)) > 0)
                        {
                            // Write to output stream
                            await outputStream.WriteAsync(buf, 0, bytesRead);

                            // transferred is captured by the lambda and read by LogTransferStats
                            // after ProcessHttpWebRequest returns.
                            transferred += bytesRead;
                            if (progress != null) { progress.Report(transferred); }

                            // This OperationCanceledException is not a WebException, so it passes
                            // through ProcessHttpWebRequest's handler unchanged.
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                });

                LogTransferStats(stopwatch, transferred);
            }
        }

        /// <summary>
        /// Similar to ReadFileContentAsync, but synchronous.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void ReadFileContent(string url, Stream outputStream, IProgress<long> progress = null)
        {
            ReadFileContent(url, outputStream, CancellationToken.None, progress);
        }

        /// <summary>
        /// Similar to ReadFileContentAsync, but synchronous.
        /// </summary>
        /// <param name="progress">Optional progress reporting instance.</param>
        public void ReadFileContent(string url, Stream outputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Blocks until the download completes, rethrowing the original exception from the
            // async version.
            ReadFileContentAsync(url, outputStream, cancellationToken, progress).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public async Task<long> GetFileContentSizeAsync(string url)
        {
            // Issues a GET and takes the size from the ice_size response header; the body is never
            // read.
            _logger.DebugFormat("IceVaultClient.GetFileContentSize...");

            // Check: input arguments

            if (String.IsNullOrEmpty(url)) { throw new ArgumentNullException("url", "url must not be null or empty."); }

            // Maintenance

            var size = -1L;

            // Get size of file

            // Prepare the web requestvvv

            var request = CreateHttpWebRequest(url);
            request.Method = "GET";

            // Issue WebRequest
            await ProcessHttpWebRequest(request, "getsize", 200, async (response) =>
            {
                // ProcessHttpWebRequest either runs this callback or throws, so the -1 start value
                // is never returned. A missing ice_size header makes long.Parse throw
                // ArgumentNullException, and a non-numeric one FormatException; neither is a
                // WebException, so both reach the caller unwrapped.
                size = long.Parse(response.Headers["ice_size"], CultureInfo.InvariantCulture);

                // The callback has no awaited work of its own; awaiting a completed task just
                // finishes the async lambda synchronously.
                await Task.CompletedTask;
            });

            return size;
        }

        /// <summary>
        /// Similar to GetFileContentSizeAsync, but synchronous.
        /// </summary>
        public long GetFileContentSize(string url)
        {
            // Blocks until the size request completes.
            return GetFileContentSizeAsync(url).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        // Maintenance

        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(Func<string> dBuildStartUrl, Func<string> dBuildContinueUrl, Func<string> dBuildCompleteUrl, Func<string> dBuildCancelUrl, int chunkSize, Stream inputStream, IProgress<long> progress = null)
        {
            await CreateFileContentAsync(dBuildStartUrl, dBuildContinueUrl, dBuildCompleteUrl, dBuildCancelUrl, chunkSize, inputStream, CancellationToken.None, progress);
        }

        /// <param name="progress">Optional progress reporting instance.</param>
        public async Task CreateFileContentAsync(Func<string> dBuildStartUrl, Func<string> dBuildContinueUrl, Func<string> dBuildCompleteUrl, Func<string> dBuildCancelUrl, int chunkSize, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Chunked upload driven by URL builder delegates: a create-start POST, create-continue
            // POSTs tagged with the byte offset, and a final body-less create-complete POST
            // carrying the total size, each expected to answer 200. Example with chunkSize 100 and
            // 250 bytes: start with 100 bytes, continue at offset=100, continue at offset=200 with
            // 50 bytes, then complete at offset=250.
            _logger.DebugFormat("IceVaultClient.CreateFileContent...");

            // Check: input arguments

            if (inputStream == null) { throw new ArgumentNullException("inputStream", "inputStream must not be null."); }

            // Maintenance

            var stopwatch = new Stopwatch();
            var buf = new byte[65536];

            // Create and transfer file in chunks.
            {
                stopwatch.Start();

                long transferred = 0;

                // Name of the current step, used both in the stream-error message and as the
                // action passed to ProcessHttpWebRequest.
                var action = "";
                var done = false;
                // Set once the start request has been accepted; from then on the store holds a
                // partial upload, so any later failure triggers a cancel request.
                var started = false;
                try
                {
                while (!done)
                {
                    var url = "";
                    var bytesRead = 0;

                    if (transferred == 0) // Initial request
                    {
                        action = "create-start";
                        url = dBuildStartUrl();
                    }
                    else // Followup request
                    {
                        action = "create-continue";
                        // dBuildContinueUrl is called anew for every follow-up request and must
                        // return a URL that already has a query string, since the offset is
                        // appended with '&'.
                        url = dBuildContinueUrl() + "&offset=" + transferred.ToString(CultureInfo.InvariantCulture);
                    }

                    // Prepare the web requestvvv

                    bytesRead = 0;

                    var request = CreateHttpWebRequest(url);
                    request.Method = "POST";
                    request.AllowAutoRedirect = false;

                    // Get input stream and read/transfer data
                    try
                    {
                        using (var requestStream = await request.GetRequestStreamAsync())
                        {
                            // Same chunk filling as the two-URL variant: a chunk ends at chunkSize
                            // bytes or at end of input, and an input that ends on a chunk boundary
                            // leads to one more continue request with an empty body.
                            while (bytesRead < chunkSize)
                            {
                                var moreBytesRead = await inputStream.ReadAsync(buf, 0, Math.Min(buf.Length, chunkSize - bytesRead));
                                if (moreBytesRead <= 0)
                                {
                                    // There are no more bytes to process.

                                    done = true;

                                    cancellationToken.ThrowIfCancellationRequested();

                                    break;
                                }

                                await requestStream.WriteAsync(buf, 0, moreBytesRead);

                                bytesRead += moreBytesRead;

                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new IceVaultClientException("Error processing [" + action + "] command: cannot properly access the request stream: " + ex.Message, "", ex);
                    }

                    // Issue WebRequest
                    await ProcessHttpWebRequest(request, action, 200, async (response) => { });
                    // Set only after the request succeeds, so a failure of the very first start
                    // request sends no cancel.
                    started = true;

                    transferred += bytesRead;
                    if (progress != null) { progress.Report(transferred); }

                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Send final create/complete request.

                var completeUrl = dBuildCompleteUrl() + "&offset=" + transferred.ToString(CultureInfo.InvariantCulture);

                // Prepare the web request
                {
                    // The complete request carries no body; ContentLength 0 declares this because
                    // no request stream is opened. Its offset is the total byte count, for example
                    // 250 in the example above.
                    var request = CreateHttpWebRequest(completeUrl);
                    request.Method = "POST";
                    request.AllowAutoRedirect = false;
                    request.ContentLength = 0;

                    // Issue WebRequest
                    await ProcessHttpWebRequest(request, "create-complete", 200, async (response) => { });
                }
                }
                catch (Exception)
                {
                    // Covers every failure in the loop and in the complete request, including
                    // cancellation. CancelCreateFileContentAsync swallows its own errors, so the
                    // cancel attempt never replaces the original exception, and throw keeps its
                    // stack trace.
                    if (started) { await CancelCreateFileContentAsync(dBuildCancelUrl); }
                    throw;
                }

                // Reached only on success, so failed uploads are not timed.
                LogTransferStats(stopwatch, transferred);
            }
        }

        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(Func<string> dBuildStartUrl, Func<string> dBuildContinueUrl, Func<string> dBuildCompleteUrl, Func<string> dBuildCancelUrl, int chunkSize, Stream inputStream, IProgress<long> progress = null)
        {
            CreateFileContent(dBuildStartUrl, dBuildContinueUrl, dBuildCompleteUrl, dBuildCancelUrl, chunkSize, inputStream, CancellationToken.None, progress);
        }

        /// <param name="progress">Optional progress reporting instance.</param>
        public void CreateFileContent(Func<string> dBuildStartUrl, Func<string> dBuildContinueUrl, Func<string> dBuildCompleteUrl, Func<string> dBuildCancelUrl, int chunkSize, Stream inputStream, CancellationToken cancellationToken, IProgress<long> progress = null)
        {
            // Blocks the calling thread on the delegate-driven upload.
            CreateFileContentAsync(dBuildStartUrl, dBuildContinueUrl, dBuildCompleteUrl, dBuildCancelUrl, chunkSize, inputStream, cancellationToken, progress).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        // Private methods

        /// <summary>
        /// Create an HttpWebRequest, based on the supplied URL and other preferences.
        /// </summary>
        private HttpWebRequest CreateHttpWebRequest(string url)
        {
            // WebRequest.Create picks the handler by URL scheme; a URL whose scheme is not http or
            // https makes this cast throw InvalidCastException.
            var request = (HttpWebRequest)WebRequest.Create(url);

            if (SslClientCertificates.Count > 0)
            {
                _logger.DebugFormat("IceNetVaultClient: Adding SSL Client Certificate to HttpWebRequest...");

                foreach (var sslClientCertificate in SslClientCertificates)
                {
                    request.ClientCertificates.Add(sslClientCertificate);
                }
            }

            return request;
        }

        /// <summary>
        /// Check the given WebException for IceVault's error messages.
        /// </summary>
        private bool EvaluateWebException(WebException webEx, out Tuple<string, string> message_details)
        {
            // Only a WebException carrying an HTTP response, such as one raised for an error
            // status code, can hold an IceVault error body. Transport failures without a response
            // yield false and two empty strings.
            if (webEx.Response is HttpWebResponse response)
            {
                return EvaluateHttpWebResponse(response, out message_details);
            }

            message_details = Tuple.Create("", "");
            return false;
        }

        /// <summary>
        /// Check the given HttpWebResponse for IceVault's error messages.
        /// </summary>
        private bool EvaluateHttpWebResponse(HttpWebResponse response, out Tuple<string, string> message_details)
        {
            // Returns true only if the body parses as XML and both iceVaultError/message and
            // iceVaultError/details exist. A missing node makes InnerText throw on null, and the
            // catch turns that into a false result whose message and details describe the parse
            // failure.
            var message = "";
            var details = "";
            var isError = false;

            try
            {
                using (var responseStream = response.GetResponseStream())
                {
                    var reader = XmlReader.Create(responseStream);
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(reader);

                    var xmlNodeMessage = xmlDoc.SelectSingleNode("iceVaultError/message");
                    var xmlNodeDetails = xmlDoc.SelectSingleNode("iceVaultError/details");

                    message = xmlNodeMessage.InnerText;
                    details = xmlNodeDetails.InnerText;
                    isError = true;
                }
            }
            catch (Exception e)
            {
                message = "Unable to retrieve error message: " + e.Message;
                details = "Unable to retrieve error details: " + e.Message;
            }

            message_details = Tuple.Create(message, details);
            return isError;
        }

        /// <summary>
        /// The shorter overloads only fill in empty details and a null inner exception before
        /// calling the four-argument form.
        /// </summary>
        private void ThrowError(string action, string message)
        {
            ThrowError(action, message, "", null);
        }

        private void ThrowError(string action, string message, string details)
        {
            ThrowError(action, message, details, null);
        }

        private void ThrowError(string action, string message, Exception ex)
        {
            ThrowError(action, message, "", ex);
        }

        /// <summary>
        /// Never returns normally; it always ends by throwing, so callers may treat the call as the
        /// end of their path. Example: action "create" with message "x" yields "IceNetVaultClient
        /// error processing [create] command: x".
        /// </summary>
        private void ThrowError(string action, string message, string details, Exception ex)
        {
            var messageAll = string.Format("IceNetVaultClient error processing [{0}] command: {1}", action, message);

            // Log

            _logger.ErrorFormat(messageAll);
            // Details and the inner exception are logged at debug level only; the error level gets
            // just the combined message.
            _logger.DebugFormat("--- Error details: {0}", details);
            if (ex != null)
            {
                _logger.DebugFormat(ex, "--- Inner exception [Type={0}]: {1}", ex.GetType().Name, ex.Message);
            }

            // Throw

            throw new IceVaultClientException(messageAll, details, ex);
        }

        /// <summary>
        /// Best-effort abort of a started upload: any failure, including one thrown by the URL
        /// builder, is logged at debug level and swallowed, so the caller's original exception is
        /// the one that propagates.
        /// </summary>
        private async Task CancelCreateFileContentAsync(Func<string> dBuildCancelUrl)
        {
            try
            {
                var request = CreateHttpWebRequest(dBuildCancelUrl());
                request.Method = "POST";
                request.AllowAutoRedirect = false;
                request.ContentLength = 0;
                await ProcessHttpWebRequest(request, "create-cancel", 200, async (response) => { });
            }
            catch (Exception ex)
            {
                _logger.DebugFormat(ex, "--- Cancel request failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs only when LogPerformance is set: it stops the stopwatch and logs the rate using
        /// 1048576 bytes per MB, so 10485760 bytes in 2 s gives 5 MB/s. A zero elapsed time is
        /// logged without a rate to avoid division by zero.
        /// </summary>
        private void LogTransferStats(Stopwatch stopwatch, long transferred)
        {
            if (LogPerformance)
            {
                stopwatch.Stop();
                var elapsedSeconds = stopwatch.Elapsed.TotalSeconds;
                if (elapsedSeconds > 0)
                {
                    var megaBytesPerSecond = (transferred / elapsedSeconds) / 1048576.0;
                    _logger.DebugFormat("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", transferred, elapsedSeconds, megaBytesPerSecond);
                }
                else
                {
                    _logger.DebugFormat("--> transferred {0:#,0} bytes in not measurable time.", transferred);
                }
            }
        }

        /// <summary>
        /// A callback delegate used with ProcessHttpWebRequest.
        /// </summary>
        private delegate Task ProcessWebResponse(HttpWebResponse response);

        /// <summary>
        /// Process an HttpWebRequest by obtaining the HttpWebResponse and checking it for correctness.
        /// If an error occured, an exception will be thrown.
        /// </summary>
        private async Task ProcessHttpWebRequest(HttpWebRequest request, string action, int expectedCode, ProcessWebResponse callbackMethod)
        {
            // Issue web request
            try
            {
                // The response is declared outside the using so each check below can cast it. The
                // using disposes it after the callback returns, so callbacks must finish reading
                // before they return.
                WebResponse response;
                using (response = await request.GetResponseAsync())
                {
                    // The checks run in order: exact status code, then an ice_status header equal
                    // to "ok" (a missing header counts as not ok), then the callback.
                    if ((int)((HttpWebResponse)response).StatusCode != expectedCode)
                    {
                        ThrowError(action, "Received status code [" + (int)((HttpWebResponse)response).StatusCode + "], expected [" + expectedCode + "].");
                    }

                    if (((HttpWebResponse)response).Headers["ice_status"] != "ok")
                    {
                        // On a bad ice_status the body is read as an IceVault XML error to enrich
                        // the exception.
                        if (EvaluateHttpWebResponse(((HttpWebResponse)response), out var message_details))
                        {
                            ThrowError(action, "[ice_status] is not set to [ok]: " + message_details.Item1, message_details.Item2);
                        }
                        else
                        {
                            ThrowError(action, "[ice_status] is not set to [ok]. Unable to retrieve further details.");
                        }
                    }

                    // Invoke callback
                    await callbackMethod((HttpWebResponse)response);
                }
            }
            catch (WebException ex)
            {
                // Only WebException is handled here; the IceVaultClientException thrown above and
                // any exception from the callback pass through unchanged. An error status such as
                // 404 arrives as a WebException, so its XML body, if any, supplies the message;
                // otherwise the WebException status and text are used.
                if (EvaluateWebException(ex, out var message_details))
                {
                    ThrowError(action, message_details.Item1, message_details.Item2, ex);
                }
                else
                {
                    ThrowError(action, "A WebException occured with status [" + ex.Status.ToString() + "]: " + ex.Message, ex);
                }
            }
        }
    }
}
