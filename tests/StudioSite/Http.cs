using System.IO;
using System.Net;
using System.Text;

namespace StudioSite.Tests
{
    /// <summary>Plain HTTP calls to the site.</summary>
    internal static class Http
    {
        internal sealed class Response
        {
            public HttpStatusCode Status;
            public string Body;
            public string ContentType;
            public WebHeaderCollection Headers;
        }

        public static Response Get(string relativeUrl, CookieContainer cookies = null)
        {
            return Send("GET", relativeUrl, null, null, null, cookies);
        }

        public static Response Post(string relativeUrl, string contentType, string body, string authorization = null, CookieContainer cookies = null, string soapAction = null)
        {
            return Send("POST", relativeUrl, contentType, Encoding.UTF8.GetBytes(body), authorization, cookies, soapAction);
        }

        /// <summary>
        /// Sends one request and hands back status, body and headers whether or not the status
        /// signals an error. With a null body, no content type is set and no request stream is
        /// opened.
        /// </summary>
        public static Response Send(string method, string relativeUrl, string contentType, byte[] body, string authorization, CookieContainer cookies, string soapAction = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(StudioSite.BaseUrl + relativeUrl);
            request.Method = method;
            // 180000 ms gives each request up to three minutes.
            request.Timeout = 180000;
            request.AllowAutoRedirect = true;
            // A null container sends and keeps no cookies.
            request.CookieContainer = cookies;
            if (authorization != null)
                request.Headers["Authorization"] = authorization;
            if (soapAction != null)
                request.Headers["SOAPAction"] = "\"" + soapAction + "\"";
            if (body != null)
            {
                request.ContentType = contentType;
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return new Response { Status = response.StatusCode, Body = reader.ReadToEnd(), ContentType = response.ContentType, Headers = response.Headers };
            }
        }
    }
}
