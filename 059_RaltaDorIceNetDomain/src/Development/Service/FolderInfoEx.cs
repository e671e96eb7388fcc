namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Folder info structure
    /// </summary>
    public struct FolderInfoEx
    {
        /// <summary>
        /// Folder ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Folder name
        /// </summary>
        public string Name;
        /// <summary>
        /// Folder description
        /// </summary>
        public string Description;
        /// <summary>
        /// Creator ID
        /// </summary>
        public string CreatedBy;
        /// <summary>
        /// Created Date
        /// </summary>
        public string CreatedOn;
        /// <summary>
        /// ID of the changer
        /// </summary>
        public string ChangedBy;
        /// <summary>
        /// Last changed date
        /// </summary>
        public string ChangedOn;
    }
}
