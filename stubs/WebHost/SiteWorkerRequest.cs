// Stand-in for IIS (see Program.cs): the HttpWorkerRequest that feeds one listener request to System.Web in the
// site's domain and collects the response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;

namespace RaltaDor.Stubs.WebHost
{
    internal sealed class SiteWorkerRequest : HttpWorkerRequest
    {
        // Handler extensions after which the rest of the path is path info ("/x.asmx/Method").
        private static readonly string[] HandlerExtensions = { ".aspx", ".asmx", ".ashx", ".axd", ".svc", ".asax" };

        private readonly RequestData _request;
        private readonly string _appVirtualPath;
        private readonly string _appPhysicalPath;
        private readonly string _path;
        private readonly string _filePath;
        private readonly string _pathInfo;
        private readonly string _query;
        private readonly ResponseData _response = new ResponseData();
        private readonly MemoryStream _body = new MemoryStream();
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private EndOfSendNotification _endOfSend;
        private object _endOfSendData;

        public SiteWorkerRequest(RequestData request, string appVirtualPath, string appPhysicalPath)
        {
            _request = request;
            _appVirtualPath = appVirtualPath;
            _appPhysicalPath = appPhysicalPath;

            string raw = request.RawUrl ?? "/";
            int q = raw.IndexOf('?');
            _path = HttpUtility.UrlDecode(q >= 0 ? raw.Substring(0, q) : raw);
            _query = q >= 0 ? raw.Substring(q + 1) : "";

            _filePath = _path;
            _pathInfo = "";
            foreach (string ext in HandlerExtensions)
            {
                // Path info is split only after these fixed extensions. IIS splits it by the
                // site's handler mappings, so other mapped extensions get no path info here.
                int at = _path.IndexOf(ext + "/", StringComparison.OrdinalIgnoreCase);
                if (at > 0)
                {
                    _filePath = _path.Substring(0, at + ext.Length);
                    _pathInfo = _path.Substring(at + ext.Length);
                    break;
                }
            }
        }

        public ResponseData WaitForResponse()
        {
            _done.WaitOne();
            _response.Body = _body.ToArray();
            return _response;
        }

        // Request line

        public override string GetUriPath() { return _path; }
        public override string GetQueryString() { return _query; }
        public override byte[] GetQueryStringRawBytes() { return Encoding.ASCII.GetBytes(_query); }
        public override string GetRawUrl() { return _request.RawUrl; }
        public override string GetHttpVerbName() { return _request.Verb; }
        public override string GetHttpVersion() { return _request.Protocol; }
        public override string GetProtocol() { return "http"; }
        public override string GetFilePath() { return _filePath; }
        public override string GetPathInfo() { return _pathInfo; }
        public override string GetFilePathTranslated() { return MapPath(_filePath); }
        public override string GetAppPath() { return _appVirtualPath; }
        public override string GetAppPathTranslated() { return _appPhysicalPath; }
        public override bool IsSecure() { return false; }

        public override string MapPath(string virtualPath)
        {
            if (string.IsNullOrEmpty(virtualPath))
                return _appPhysicalPath;
            string relative = virtualPath;
            if (relative.StartsWith(_appVirtualPath, StringComparison.OrdinalIgnoreCase))
                relative = relative.Substring(_appVirtualPath.Length);
            relative = relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(_appPhysicalPath, relative);
        }

        // Connection

        public override string GetLocalAddress() { return _request.LocalAddress; }
        public override int GetLocalPort() { return _request.LocalPort; }
        /// <summary>
        /// This gives the local IP address, while under IIS the server name comes from the
        /// request's Host header, so URLs built from it differ.
        /// </summary>
        public override string GetServerName() { return _request.LocalAddress; }
        public override string GetRemoteAddress() { return _request.RemoteAddress; }
        public override int GetRemotePort() { return _request.RemotePort; }
        public override string GetRemoteName() { return _request.RemoteAddress; }

        // Request headers and body

        public override string GetKnownRequestHeader(int index)
        {
            return FindHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return FindHeader(name);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var unknown = new List<string[]>();
            foreach (var header in _request.Headers)
            {
                if (GetKnownRequestHeaderIndex(header.Key) < 0)
                    unknown.Add(new[] { header.Key, header.Value });
            }
            return unknown.ToArray();
        }

        private string FindHeader(string name)
        {
            string found = null;
            foreach (var header in _request.Headers)
            {
                if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase))
                    found = found == null ? header.Value : found + "," + header.Value;
            }
            if (found == null && string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase) && _request.Body.Length > 0)
                found = _request.Body.Length.ToString();
            return found;
        }

        public override byte[] GetPreloadedEntityBody() { return _request.Body; }
        public override int GetPreloadedEntityBodyLength() { return _request.Body.Length; }
        public override int GetTotalEntityBodyLength() { return _request.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        // Response

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _response.Status = statusCode;
            _response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            _response.Headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _response.Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            if (length > 0)
                _body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                SendFromStream(file, offset, length);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                SendFromStream(file, offset, length);
        }

        private void SendFromStream(Stream stream, long offset, long length)
        {
            if (length < 0)
                length = stream.Length - offset;
            stream.Seek(offset, SeekOrigin.Begin);
            var buffer = new byte[64 * 1024];
            while (length > 0)
            {
                int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read <= 0) break;
                _body.Write(buffer, 0, read);
                length -= read;
            }
        }

        public override void FlushResponse(bool finalFlush)
        {
            // The final flush ends the response; System.Web's error path (an exception while the application
            // starts) flushes and closes the connection without calling EndOfRequest.
            if (finalFlush)
                _done.Set();
        }

        public override void SetEndOfSendNotification(EndOfSendNotification callback, object extraData)
        {
            _endOfSend = callback;
            _endOfSendData = extraData;
        }

        public override void EndOfRequest()
        {
            _done.Set();
            if (_endOfSend != null)
                _endOfSend(this, _endOfSendData);
        }

        public override void CloseConnection()
        {
            _done.Set();
        }
    }
}
