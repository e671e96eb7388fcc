using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Documentation object info
    /// </summary>
    public struct DocumentationInfo
    {
        /// <summary>
        /// Object ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Object name
        /// </summary>
        public string Name;
        /// <summary>
        /// Object description
        /// </summary>
        public string Description;
        /// <summary>
        /// Containing folder ID
        /// </summary>
        public string FolderId;
        /// <summary>
        /// Containing folder name
        /// </summary>
        public string FolderName;
    }
}
