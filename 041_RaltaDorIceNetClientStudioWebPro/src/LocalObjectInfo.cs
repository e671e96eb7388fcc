/*
 * Describes a locally held repository object with its file name, version, permission level and
 * lock state.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using System;

    public struct LocalObjectInfo
    {
        public string Id;
        public string ObjectName;
        public string FileName;
        public string TimeStamp;
        public long Version;
        public LocalObjectInfoPermissions Permissions;
        public string LockedBy;
        /// <summary>
        /// Locked and Exists are plain bools that default to false.
        /// </summary>
        public bool Locked;
        public bool Exists;
    }
}
