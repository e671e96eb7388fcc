/*
 * Holds the criteria for a file-content search as plain settable properties. Each criterion is a
 * boolean switch paired with the value it uses, except FilterUnreferenced, which stands alone.
 * VaultGetFileContentsRequest.fileContentFilter carries it.
 */
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public class FileContentFilterInfo
    {
        // constructors
        public FileContentFilterInfo() { }

        // public member fields

        // serialized member fields --------------------------------------
        public bool FilterOlderThan { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset OlderThan or NewerThan holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime OlderThan { get; set; }
        public bool FilterNewerThan { get; set; }
        public DateTime NewerThan { get; set; }

        public bool FilterHashEquals { get; set; }
        public string HashEquals { get; set; }
        public bool FilterHashStartsWith { get; set; }
        public string HashStartsWith { get; set; }

        public bool FilterUnreferenced { get; set; }

        public bool FilterUuidGreaterThan { get; set; }
        public string UuidGreaterThan { get; set; }
        public bool FilterUuidUuidStartsWith { get; set; }
        public string UuidStartsWith { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
