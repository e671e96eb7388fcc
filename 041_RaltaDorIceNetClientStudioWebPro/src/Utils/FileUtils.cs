using System;
using System.IO;
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils
{
    /// <summary>
    /// Utility methods to save handling of IceNET provided electronic files.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Calculates the file hash.
        /// </summary>
        /// <param name="aContent">The content.</param>
        /// <returns>Hash sum as HEX-string.</returns>
        public static String CalculateHash(Byte[] aContent)
        {
            // Delegates to the SDK so hashes match those computed elsewhere in the platform.
            return Sdk.Utils.FileUtils.CalculateHash(aContent);
        }

        /// <summary>
        /// Calculates the file hash.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <returns>Hash sum as HEX-string.</returns>
        public static String CalculateHash(System.IO.Stream inputStream)
        {
            return Sdk.Utils.FileUtils.CalculateHash(inputStream);
        }

        /// <summary>
        /// Calculates the file hash.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Hash sum as HEX-string.</returns>
        public static String CalculateHash(string filePath)
        {
            return Sdk.Utils.FileUtils.CalculateHash(filePath);
        }
    }
}
