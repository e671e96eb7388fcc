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
        /// The MIME type of a file by its extension (the common document, image, archive and text
        /// types); any other extension gives <code>application/octet-stream</code>.
        /// </summary>
        public static string GetMimeType(string fileName)
        {
            switch (System.IO.Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant())
            {
                case ".txt": case ".log": return "text/plain";
                case ".csv": return "text/csv";
                case ".htm": case ".html": return "text/html";
                case ".xml": return "text/xml";
                case ".json": return "application/json";
                case ".pdf": return "application/pdf";
                case ".zip": return "application/zip";
                case ".gz": return "application/gzip";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".svg": return "image/svg+xml";
                case ".doc": return "application/msword";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".xls": return "application/vnd.ms-excel";
                case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                default: return "application/octet-stream";
            }
        }
    }
}
