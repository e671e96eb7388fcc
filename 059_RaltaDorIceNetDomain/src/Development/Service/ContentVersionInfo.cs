using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// File content version info
    /// </summary>
    public struct ContentVersionInfo
    {
        /// <summary>
        /// Version number
        /// </summary>
        public long Version;
        /// <summary>
        /// Version description
        /// </summary>
        public string Description;
        /// <summary>
        /// File name within the specific version
        /// </summary>
        public string FileName;
        /// <summary>
        /// Content vault name
        /// </summary>
        public string VaultName;
        /// <summary>
        /// Version creater ID
        /// </summary>
        public string CreatedBy;
        /// <summary>
        /// Version creation date time (UTC notation)
        /// </summary>
        public string CreatedOn;
        /// <summary>
        /// ID of the user, who changed the version's meta data
        /// </summary>
        public string ChangedBy;
        /// <summary>
        /// Version's meta data changing date time (UTC notation)
        /// </summary>
        public string ChangedOn;
        /// <summary>
        /// UUID of the version
        /// </summary>
        public string Uuid;
        /// <summary>
        /// Content size in bytes
        /// </summary>
        public long Size;
        /// <summary>
        /// Content hash value
        /// </summary>
        public string Hash;
    }
}
