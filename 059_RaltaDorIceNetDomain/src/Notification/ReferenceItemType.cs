namespace RaltaDor.IceNet.Domain.Notification
{
    using System;

    /// <summary>
    /// Describes the referenced item type.
    /// </summary>
    [Serializable]
    public enum ReferenceItemType
    {
        /// <summary>
        /// Object.
        /// </summary>
        Object,

        /// <summary>
        /// An IceNet.Folders.FolderInfo.
        /// </summary>
        Folder,

        /// <summary>
        /// An IceNet.BatchJobs.BatchJob.
        /// </summary>
        BatchJob,
        // spellings of the product's tests (074)
        RepositoryObject = Object
    }
}
