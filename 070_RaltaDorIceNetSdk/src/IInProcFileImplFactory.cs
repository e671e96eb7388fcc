using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Extended object implementation factory interface with file handling capabilities.
    /// </summary>
    public interface IInProcFileImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Mapping of file content identification to file system path, when running in ModelDefinition mode.
        /// </summary>
        event EventHandler<ResolveVaultDirectoryEventArgs> ResolveVaultDirectory;

        /// <summary>
        /// Interface for file system access when running in ModelDefinition mode.
        /// </summary>
        event EventHandler<ResolveVaultFilePathEventArgs> ResolveVaultFilePath;

        /// <summary>
        /// If False file existence check is bypassed.
        /// </summary>
        bool EnforceFileExistence { get; set; }

        /// <summary>
        /// If True empty file content is written.
        /// </summary>
        bool CleanDeletedFileContent { get; set; }
    }
}
