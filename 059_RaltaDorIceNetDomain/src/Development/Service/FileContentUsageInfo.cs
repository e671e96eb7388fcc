/*
 * Pairs a file object with one content version.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public class FileContentUsageInfo
    {
        public ObjectInfoEx File;
        public ContentVersionInfo Version;
    }
}
