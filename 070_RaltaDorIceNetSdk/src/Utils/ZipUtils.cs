using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace RaltaDor.IceNet.Sdk.Utils
{
    public static class ZipUtils
    {
        /// <summary>
        /// Zip output without Zip64, readable by older unzip tools (entries under 4 GB).
        /// </summary>
        public static ZipOutputStream CreateCompatibleZipOutputStream(Stream baseOutputStream)
        {
            return new ZipOutputStream(baseOutputStream) { UseZip64 = UseZip64.Off };
        }

        /// <summary>
        /// Deflate-compressed (GZip) copy of the bytes.
        /// </summary>
        public static byte[] ZipBytes(byte[] data)
        {
            using (var ms = new MemoryStream())
            {
                using (var gz = new GZipStream(ms, CompressionMode.Compress)) gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static byte[] UnzipBytes(byte[] data)
        {
            using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
