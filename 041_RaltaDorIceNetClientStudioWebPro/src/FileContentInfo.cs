namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// One stored file content in a vault, as the file-content calls of IDataService return it.
    /// </summary>
    public struct FileContentInfo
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

    /// <summary>
    /// One use of a file content: the file object and the version of it that holds the content.
    /// </summary>
    public struct FileContentUsage
    {
        public ObjectInfo File;
        public ContentVersionInfo Version;
    }
}
