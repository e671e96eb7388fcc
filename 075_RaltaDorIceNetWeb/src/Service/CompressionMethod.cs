/*
 * Lists two compression choices: None with value 0 and GZip with value 1.
 */
namespace RaltaDor.IceNet.Web.Service
{
    public enum CompressionMethod
    {
        None = 0,
        GZip = 1,
    }
}
