// Stand-in for IIS (see Program.cs): the request and the response as they cross from the listener's domain into
// the site's domain and back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace RaltaDor.Stubs.WebHost
{
    [Serializable]
    public sealed class RequestData
    {
        public string Verb;
        public string RawUrl;
        public string Protocol;
        public string LocalAddress;
        public int LocalPort;
        public string RemoteAddress;
        public int RemotePort;
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public byte[] Body = new byte[0];

        public static RequestData From(HttpListenerRequest request)
        {
            var data = new RequestData();
            data.Verb = request.HttpMethod;
            data.RawUrl = request.RawUrl;
            data.Protocol = "HTTP/" + request.ProtocolVersion;
            data.LocalAddress = request.LocalEndPoint.Address.ToString();
            data.LocalPort = request.LocalEndPoint.Port;
            data.RemoteAddress = request.RemoteEndPoint.Address.ToString();
            data.RemotePort = request.RemoteEndPoint.Port;
            foreach (string name in request.Headers.AllKeys)
            {
                foreach (string value in request.Headers.GetValues(name))
                    data.Headers.Add(new KeyValuePair<string, string>(name, value));
            }
            if (request.HasEntityBody)
            {
                using (var body = new MemoryStream())
                {
                    request.InputStream.CopyTo(body);
                    data.Body = body.ToArray();
                }
            }
            return data;
        }
    }

    [Serializable]
    public sealed class ResponseData
    {
        public int Status = 200;
        public string StatusDescription = "OK";
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public byte[] Body = new byte[0];

        public static ResponseData Error(Exception ex)
        {
            var data = new ResponseData();
            data.Status = 500;
            data.StatusDescription = "Internal Server Error";
            data.Headers.Add(new KeyValuePair<string, string>("Content-Type", "text/plain; charset=utf-8"));
            data.Body = Encoding.UTF8.GetBytes("WebHost: " + ex);
            return data;
        }

        public void WriteTo(HttpListenerResponse response)
        {
            response.StatusCode = Status;
            if (!string.IsNullOrEmpty(StatusDescription))
                response.StatusDescription = StatusDescription;
            foreach (var header in Headers)
            {
                switch (header.Key.ToLowerInvariant())
                {
                    case "content-length":
                    case "transfer-encoding":
                    case "connection":
                    case "keep-alive":
                        // The listener writes these itself from the body it sends.
                        break;
                    case "content-type":
                        response.ContentType = header.Value;
                        break;
                    case "location":
                        response.RedirectLocation = header.Value;
                        break;
                    default:
                        response.Headers.Add(header.Key, header.Value);
                        break;
                }
            }
            // The body goes out with a fixed length only once the site has finished, so the client
            // gets nothing before the end. IIS sends flushed output as it goes.
            response.ContentLength64 = Body.Length;
            if (Body.Length > 0)
                response.OutputStream.Write(Body, 0, Body.Length);
            response.OutputStream.Close();
        }
    }
}
