using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// One place where stored content is used: the file object and the version of it that refers to
    /// the content.
    /// </summary>
    public class FileContentUsageInfo
    {
        // constructors
        public FileContentUsageInfo() { }

        // public member fields

        // serialized member fields --------------------------------------
        public ObjectInfoEx File { get; set; }
        public ContentVersionInfo Version { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
