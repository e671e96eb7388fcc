using System;
using System.IO;
using System.Linq;
using System.Text;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Header values for HTTP responses of the web sites and the vault server.
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// Returns a Content-Disposition header value (RFC 6266): the disposition type, an ASCII
        /// file name and the UTF-8 file name. Path parts of the file name are dropped.
        /// </summary>
        /// <returns>The header value or <code>null</code> if neither a type nor a file name is given.</returns>
        public static string GetContentDispositionHeaderValue(string dispositionType, string fileName)
        {
            string name = string.IsNullOrEmpty(fileName) ? null : Path.GetFileName(fileName.Replace('\\', '/'));
            if (string.IsNullOrEmpty(dispositionType) && string.IsNullOrEmpty(name))
            {
                return null;
            }
            StringBuilder value = new StringBuilder(dispositionType ?? string.Empty);
            if (!string.IsNullOrEmpty(name))
            {
                string ascii = new string(name.Select(c => c < 32 || c > 126 || c == '"' || c == '\\' ? '_' : c).ToArray());
                if (value.Length > 0)
                {
                    value.Append("; ");
                }
                value.Append("filename=\"").Append(ascii).Append("\"; filename*=UTF-8''").Append(Uri.EscapeDataString(name));
            }
            return value.ToString();
        }

        /// <summary>
        /// Returns an <code>attachment</code> or <code>inline</code> Content-Disposition header value.
        /// </summary>
        public static string GetContentDispositionHeaderValue(bool isAttachment, string fileName)
        {
            return GetContentDispositionHeaderValue(isAttachment ? "attachment" : "inline", fileName);
        }

        /// <summary>
        /// Drops the characters that may not stand in a Content-Type header (control and non-ASCII
        /// characters); an empty result becomes <code>application/octet-stream</code>.
        /// </summary>
        public static string GetSafeMimeTypeValue(string mimeType)
        {
            string safe = new string((mimeType ?? string.Empty).Where(c => c >= 32 && c <= 126).ToArray()).Trim();
            return safe.Length > 0 ? safe : "application/octet-stream";
        }

        /// <summary>
        /// Returns the MIME type of a file name by its extension (the common document, image, archive and text types);
        /// an empty name or an unknown extension gives <code>application/octet-stream</code>.
        /// </summary>
        public static string GetMimeType(string fileName)
        {
            string extension = string.IsNullOrEmpty(fileName) ? string.Empty : Path.GetExtension(fileName).ToLowerInvariant();
            string mimeType;
            return s_pMimeTypes.TryGetValue(extension, out mimeType) ? mimeType : "application/octet-stream";
        }

        private static readonly System.Collections.Generic.Dictionary<string, string> s_pMimeTypes = new System.Collections.Generic.Dictionary<string, string>
        {
            { ".txt", "text/plain" }, { ".csv", "text/csv" }, { ".htm", "text/html" }, { ".html", "text/html" },
            { ".css", "text/css" }, { ".xml", "text/xml" }, { ".js", "application/javascript" }, { ".json", "application/json" },
            { ".pdf", "application/pdf" }, { ".zip", "application/x-zip-compressed" }, { ".gz", "application/x-gzip" },
            { ".rtf", "application/rtf" }, { ".doc", "application/msword" }, { ".xls", "application/vnd.ms-excel" },
            { ".ppt", "application/vnd.ms-powerpoint" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".gif", "image/gif" },
            { ".bmp", "image/bmp" }, { ".tif", "image/tiff" }, { ".tiff", "image/tiff" }, { ".svg", "image/svg+xml" },
            { ".ico", "image/x-icon" }, { ".mp4", "video/mp4" }, { ".mp3", "audio/mpeg" }, { ".wav", "audio/wav" }
        };
    }
}
