/*
 * Turns content into a lowercase hex XxHash64 id, from a byte array, a stream or a file. The file
 * overload opens the file and passes it to the stream overload.
 */
using System;
using System.IO;
using System.Globalization;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    /// <summary>
    /// Utilities for ID generation and manipulation.
    /// </summary>
    public static class IdUtils
    {
        public static string GetXxHashId(byte[] aContent)
        {
            // The invariant culture for ToLower keeps the id the same whatever the thread's
            // current culture.
            return Base.StringUtil.ConvertBinaryToHexString(System.IO.Hashing.XxHash64.Hash(aContent)).ToLower(CultureInfo.InvariantCulture);
        }

        public static string GetXxHashId(Stream inputStream)
        {
            var xxHash = new System.IO.Hashing.XxHash64();
            // Append reads from the stream's current position to its end, so the caller must place
            // the stream where hashing should start.
            xxHash.Append(inputStream);
            return Base.StringUtil.ConvertBinaryToHexString(xxHash.GetCurrentHash()).ToLower(CultureInfo.InvariantCulture);
        }

        public static string GetXxHashIdForFile(string filePath)
        {
            // The using block closes the file even when hashing throws.
            using (Stream s = File.OpenRead(filePath))
            {
                return GetXxHashId(s);
            }
        }
        
    }
}
