/*
 * Plain field holder for one stored content item; its dates are kept as strings, not DateTime.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public class FileContentInfo
    {
        public string Uuid;
        public string VaultName;
        public long Size;
        public string Hash;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }
}
