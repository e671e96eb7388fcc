using System.Text;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Conversions between text and bytes as the SDK stores them (UTF-8).
    /// </summary>
    public static class EncodingUtils
    {
        /// <summary>
        /// Decodes UTF-8 bytes, e.g. a length field read from a data stream.
        /// </summary>
        public static string BytesToString(byte[] aBytes)
        {
            return Encoding.UTF8.GetString(aBytes);
        }
    }
}
