/*
 * Describes one repository object: identity, object type, creator and changer, lock holder, folder
 * and whether it is a file.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using System;
    using System.CodeDom;

    /// <summary>
    /// The attribute marks the struct for runtime serialization, and every field is a string or
    /// bool.
    /// </summary>
    [Serializable]
    public struct ObjectInfo
    {
        public string Id;
        public string Name;
        public string Description;
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeDisplayName;
        public string CreatedBy;
        /// <summary>
        /// All timestamps here are strings, unlike the DateTime values of RepositoryGetStatus.
        /// </summary>
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
        public string LockedBy;
        public string LockedOn;
        public string FolderId;
        public bool IsFile;
    }
}
