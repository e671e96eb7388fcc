using System;
using System.IO;
using System.Security.Cryptography;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// All hashes are SHA-1 and returned as 40 lower-case hex characters, e.g. bytes 0A 1B become
    /// "0a1b".
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Computes the SHA-1 hash values of a given byte array.
        /// </summary>
        /// <param name="aContent">The content to hash.</param>
        /// <returns>The hash as a lower-case hexadecimal string.</returns>
        public static string CalculateHash(byte[] aContent)
        {
            using (var hashAlgorithm = new SHA1Managed())
            {
                var hashBytes = hashAlgorithm.ComputeHash(aContent);
                // BitConverter gives "0A-1B-...", so the hyphens are removed and the text is
                // lower-cased to match the documented format.
                string sHashCode = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
                return sHashCode;
            }
        }
        

        /// <summary>
        /// Computes the SHA-1 hash values of a given stream.
        /// </summary>
        /// <param name="inputStream">The stream to hash.</param>
        /// <returns>The hash as a lower-case hexadecimal string.</returns>
        public static string CalculateHash(System.IO.Stream inputStream)
        {
            using (var hashAlgoritm = new SHA1Managed())
            {
                // Hashes from the stream's current position to its end; the caller keeps ownership
                // of the stream.
                var hashBytes = hashAlgoritm.ComputeHash(inputStream);
                string sHashCode = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
                return sHashCode;
            }
        }

        /// <summary>
        /// Computes the SHA-1 hash values of a given file.
        /// </summary>
        /// <param name="filePath">The path of the file to hash.</param>
        /// <returns>The hash as a lower-case hexadecimal string.</returns>
        public static string CalculateHash(string filePath)
        {
            // Opened read-only and closed after hashing, so the file is not held open.
            using (var inputStream = System.IO.File.OpenRead(filePath))
            {
                return CalculateHash(inputStream);
            }
        }

    }
}
