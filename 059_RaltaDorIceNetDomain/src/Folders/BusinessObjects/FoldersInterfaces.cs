namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

    /// <summary>
    /// IceNet package constants.
    /// </summary>
    public static class FoldersConstants
    {
        /// <summary>
        /// Object type constants.
        /// </summary>
        public static class ObjType
        {
            /// <summary>
            /// IceNet.Folders.FolderInfo
            /// </summary>
            public const string FolderInfo = "IceNet.Folders.FolderInfo";
        }

        /// <summary>
        /// Package constants.
        /// </summary>
        public static class Package
        {
            /// <summary>
            /// Core
            /// </summary>
            public const string Core = "Core";

            /// <summary>
            /// IceNet.Folders
            /// </summary>
            public const string Folders = "IceNet.Folders";
        }
    }

    /// <summary>
    /// Defines an object of type FolderInfoBase or a derived type.
    /// </summary>
    public interface IFolderInfoBase : IObject
    {

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(FolderInfoAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        FolderInfoAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type FolderInfo or a derived type.
    /// </summary>
    public interface IFolderInfo : IFolderInfoBase, IObject
    {
        /// <summary>
        /// Raise an exception if the object has a lock for a user with a user name different to the passed parameter.
        /// </summary>
        /// <param name="iceNetUserName">User name.</param>
        void CheckLock(string iceNetUserName);
    }
}
